// Stand-in for the Android host API (Android.Views.Animations.Animation): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Views.Animations;

/// <summary>An animation: it is set on views and started; nothing moves.</summary>
public class Animation : Java.Lang.Object
{
	public long Duration { get; set; }
	public bool FillAfter { get; set; }
	public int RepeatCount { get; set; }
	public void Cancel() { }
	public void Reset() { }
}
