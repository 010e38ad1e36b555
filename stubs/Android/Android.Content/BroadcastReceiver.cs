// Stand-in for the Android host API (Android.Content.BroadcastReceiver): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Content;

/// <summary>Receives broadcast intents.</summary>
public abstract class BroadcastReceiver : Java.Lang.Object
{
	public abstract void OnReceive(Context context, Intent intent);
}
