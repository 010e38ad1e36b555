// Stand-in for the Android host API (AndroidX.Core.View.GravityCompat): a plain replacement holding only what the app calls; it does no device work.
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using System;

namespace AndroidX.Core.View;

public static class GravityCompat
{
	public const int Start = 8388611;
	public const int End = 8388613;
}
