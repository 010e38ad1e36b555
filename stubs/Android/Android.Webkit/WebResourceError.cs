// Stand-in for the Android host API (Android.Webkit.WebResourceError): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace Android.Webkit;

public class WebResourceError : Java.Lang.Object
{
	public string Description { get; set; }
}
