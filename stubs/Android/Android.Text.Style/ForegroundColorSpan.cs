// Stand-in for the Android host API (Android.Text.Style.ForegroundColorSpan): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Text.Style;

public class ForegroundColorSpan : Java.Lang.Object
{
	public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
	public Android.Graphics.Color ForegroundColor { get; }
}
