// Stand-in for the Android host API (Android.Graphics.Drawables.VectorDrawable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics.Drawables;

public class VectorDrawable : Drawable
{
}
