// Stand-in for the Android host API (Android.Webkit.WebView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit;

/// <summary>A web view: the url asked for is kept and handed to its client; nothing is fetched or drawn.</summary>
public class WebView : ViewGroup
{
	public WebView(Context context) : base(context) { }
	public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public string Url { get; private set; }
	public string Title { get; private set; }
	public WebSettings Settings { get; } = new WebSettings();
	public WebViewClient WebViewClient { get; private set; }
	public WebChromeClient WebChromeClient { get; private set; }
	public int Progress { get; private set; }
	public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
	public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;
	/// <summary>
	/// Loads a url later on the main thread, as a device does: the client may take it over; else
	/// the page starts and finishes.
	/// </summary>
	public void LoadUrl(string url)
	{
		new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => Load(url));
	}
	void Load(string url)
	{
		if (WebViewClient != null && WebViewClient.ShouldOverrideUrlLoading(this, new WebResourceRequest(url))) return;
		Url = url;
		WebViewClient?.OnPageStarted(this, url, null);
		Progress = 100;
		WebChromeClient?.OnProgressChanged(this, 100);
		WebViewClient?.OnPageFinished(this, url);
	}
	public void LoadData(string data, string mimeType, string encoding) => LoadUrl("data:" + mimeType + "," + data);
	public bool CanGoBack() => false;
	public void GoBack() { }
	public bool CanGoForward() => false;
	public void GoForward() { }
	public WebBackForwardList SaveState(Android.OS.Bundle outState) { if (Url != null) outState.PutString("host.webview.url", Url); return new WebBackForwardList(); }
	public WebBackForwardList RestoreState(Android.OS.Bundle inState) { Url = inState.GetString("host.webview.url"); return new WebBackForwardList(); }
	public void Reload() { if (Url != null) LoadUrl(Url); }
	public void StopLoading() { }
	public void ClearCache(bool includeDiskFiles) { }
	public void ClearHistory() { }
	public void EvaluateJavascript(string script, IValueCallback resultCallback) => resultCallback?.OnReceiveValue(null);
}
