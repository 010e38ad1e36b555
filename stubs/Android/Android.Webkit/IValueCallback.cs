// Stand-in for the Android host API (Android.Webkit.IValueCallback): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace Android.Webkit;

public interface IValueCallback : IJavaObject
{
	void OnReceiveValue(Java.Lang.Object value);
}
