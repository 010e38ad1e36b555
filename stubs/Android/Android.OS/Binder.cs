// Stand-in for the Android host API (Android.OS.Binder): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

/// <summary>A binder for a local service.</summary>
public class Binder : Java.Lang.Object, IBinder
{
}
