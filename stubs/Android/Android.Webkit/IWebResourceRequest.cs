// Stand-in for the Android host API (Android.Webkit.IWebResourceRequest): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace Android.Webkit;

public interface IWebResourceRequest : IJavaObject
{
	global::Android.Net.Uri Url { get; }
	string Method { get; }
	bool IsForMainFrame { get; }
	IDictionary<string, string> RequestHeaders { get; }
}
