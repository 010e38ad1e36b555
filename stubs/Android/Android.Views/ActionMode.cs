// Stand-in for the Android host API (Android.Views.ActionMode): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Views;

/// <summary>A contextual action mode (the host only records it).</summary>
public abstract class ActionMode : Java.Lang.Object
{
	public abstract IMenu Menu { get; }
	public abstract string Title { get; set; }
	public abstract void Finish();
}
