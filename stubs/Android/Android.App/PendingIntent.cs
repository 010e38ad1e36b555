// Stand-in for the Android host API (Android.App.PendingIntent): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;

namespace Android.App;

/// <summary>An intent to start later on the app's behalf.</summary>
public sealed class PendingIntent : Java.Lang.Object
{
	PendingIntent(Context context, Intent intent) { Context = context; Intent = intent; }
	public Context Context { get; }
	public Intent Intent { get; }
	public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent(context, intent);
	public void Send() => Context.StartActivity(Intent);
}
