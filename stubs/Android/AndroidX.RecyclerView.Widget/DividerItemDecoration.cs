// Stand-in for the Android host API (AndroidX.RecyclerView.Widget.DividerItemDecoration): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System;

namespace AndroidX.RecyclerView.Widget;

public class DividerItemDecoration : RecyclerView.ItemDecoration
{
	public const int Horizontal = 0, Vertical = 1;
	public DividerItemDecoration(Context context, int orientation) { }
}
