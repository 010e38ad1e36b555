// Stand-in for the Android host API (Android.Views.ViewOutlineProvider): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Android.Views;

/// <summary>Gives a view's outline (for shadows and clipping); nothing is drawn.</summary>
public abstract class ViewOutlineProvider : Java.Lang.Object
{
	public abstract void GetOutline(View view, Outline outline);
}
