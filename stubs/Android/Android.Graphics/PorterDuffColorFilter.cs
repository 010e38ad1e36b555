// Stand-in for the Android host API (Android.Graphics.PorterDuffColorFilter): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class PorterDuffColorFilter : ColorFilter
{
	public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
	public Color Color { get; }
	public PorterDuff.Mode Mode { get; }
}
