// Stand-in for the Android host API (Android.Text.Style.ForegroundColorSpan): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text.Style;

public class ForegroundColorSpan : Java.Lang.Object
{
	public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
	public Android.Graphics.Color ForegroundColor { get; }
}
