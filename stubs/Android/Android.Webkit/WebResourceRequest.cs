// Stand-in for the Android host API (Android.Webkit.WebResourceRequest): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Webkit;

public sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
{
	public WebResourceRequest(string url) { Url = global::Android.Net.Uri.Parse(url); }
	public global::Android.Net.Uri Url { get; }
	public string Method => "GET";
	public bool IsForMainFrame => true;
	public IDictionary<string, string> RequestHeaders { get; } = new Dictionary<string, string>();
}
