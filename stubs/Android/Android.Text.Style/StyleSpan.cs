// Stand-in for the Android host API (Android.Text.Style.StyleSpan): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text.Style;

/// <summary>A text style span (bold, italic) over a range.</summary>
public class StyleSpan : Java.Lang.Object
{
	public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
	public Android.Graphics.TypefaceStyle Style { get; }
}
