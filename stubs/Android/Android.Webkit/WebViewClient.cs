// Stand-in for the Android host API (Android.Webkit.WebViewClient): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;

namespace Android.Webkit;

public class WebViewClient : Java.Lang.Object
{
	public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
	public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
	public virtual void OnPageFinished(WebView view, string url) { }
	public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
	public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
}
