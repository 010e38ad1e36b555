// Stand-in for the Android host API (AndroidX.AppCompat.App.AlertDialog): a plain replacement holding only what the app calls; it does no device work.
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

namespace AndroidX.AppCompat.App;

/// <summary>The support library's alert dialog: the same as the platform one.</summary>
public class AlertDialog : Android.App.AlertDialog
{
	AlertDialog(Context context) : base(context) { }
	public new class Builder : Android.App.AlertDialog.Builder
	{
		public Builder(Context context) : base(context) { }
		public Builder(Context context, int themeResId) : base(context) { }
	}
}
