// Stand-in for the Android host API (AndroidX.Core.App.ActivityCompat): a plain replacement holding only what the app calls; it does no device work.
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

namespace AndroidX.Core.App;

public static class ActivityCompat
{
	public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
	public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
	public static void FinishAffinity(Activity activity) => activity.FinishAffinity();
}
