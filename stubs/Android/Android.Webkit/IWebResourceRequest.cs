// Stand-in for the Android host API (Android.Webkit.IWebResourceRequest): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;

namespace Android.Webkit;

public interface IWebResourceRequest : IJavaObject
{
	global::Android.Net.Uri Url { get; }
	string Method { get; }
	bool IsForMainFrame { get; }
	IDictionary<string, string> RequestHeaders { get; }
}
