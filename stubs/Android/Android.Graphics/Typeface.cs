// Stand-in for the Android host API (Android.Graphics.Typeface): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class Typeface : Java.Lang.Object
{
	Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
	public string Family { get; }
	public TypefaceStyle Style { get; }
	public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
	public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);
	public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
	public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family, style);
}
