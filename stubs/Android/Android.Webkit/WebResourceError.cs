// Stand-in for the Android host API (Android.Webkit.WebResourceError): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Webkit;

public class WebResourceError : Java.Lang.Object
{
	public string Description { get; set; }
}
