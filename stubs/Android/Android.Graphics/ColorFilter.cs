// Stand-in for the Android host API (Android.Graphics.ColorFilter): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class ColorFilter : Java.Lang.Object
{
}
