// Stand-in for the Android host API (Android.Graphics.PathEffect): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class PathEffect : Java.Lang.Object
{
}
