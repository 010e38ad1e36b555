// Stand-in for the Android host API (AndroidX.AppCompat.App.AppCompatDialog): a plain replacement holding only what the app calls; it does no device work.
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

public class AppCompatDialog : Dialog
{
	public AppCompatDialog(Context context) : base(context) { }
	public AppCompatDialog(Context context, int theme) : base(context) { }
}
