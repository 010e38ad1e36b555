// Stand-in for the Android host API (AndroidX.Core.View.GestureDetectorCompat): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.Core.View;

/// <summary>Detects gestures in touch events (only held by the app).</summary>
public class GestureDetectorCompat : Java.Lang.Object
{
}
