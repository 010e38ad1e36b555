// Stand-in for the Android host API (Android.Webkit.WebChromeClient): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Webkit;

public class WebChromeClient : Java.Lang.Object
{
	public virtual void OnProgressChanged(WebView view, int newProgress) { }
}
