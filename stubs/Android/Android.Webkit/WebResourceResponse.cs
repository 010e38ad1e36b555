// Stand-in for the Android host API (Android.Webkit.WebResourceResponse): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Webkit;

public class WebResourceResponse : Java.Lang.Object
{
	public WebResourceResponse(string mimeType, string encoding, System.IO.Stream data) { MimeType = mimeType; Encoding = encoding; Data = data; }
	public string MimeType { get; }
	public string Encoding { get; }
	public System.IO.Stream Data { get; }
}
