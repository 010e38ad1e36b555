// Stand-in for the Android host API (Android.Graphics.Drawables.Shapes.Shape): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics.Drawables.Shapes;

public class Shape : Java.Lang.Object
{
}
