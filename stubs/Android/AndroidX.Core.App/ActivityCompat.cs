// Stand-in for the Android host API (AndroidX.Core.App.ActivityCompat): a plain replacement holding only what the app calls; it does no device work.

using Android.App;

namespace AndroidX.Core.App;

public static class ActivityCompat
{
	public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
	public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;
	public static void FinishAffinity(Activity activity) => activity.FinishAffinity();
}
