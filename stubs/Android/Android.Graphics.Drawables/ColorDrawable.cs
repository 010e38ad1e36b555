// Stand-in for the Android host API (Android.Graphics.Drawables.ColorDrawable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics.Drawables;

public class ColorDrawable : Drawable
{
	public ColorDrawable(Android.Graphics.Color color) { Color = color; }
	public Android.Graphics.Color Color { get; set; }
}
