// Stand-in for the Android host API (AndroidX.Core.Content.ContextCompat): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.Content;

public static class ContextCompat
{
	public static Color GetColor(Context context, int id) => context.Resources.GetColor(id);
	public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
	public static int CheckSelfPermission(Context context, string permission) => (int)Android.Content.PM.Permission.Granted;
	public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
}
