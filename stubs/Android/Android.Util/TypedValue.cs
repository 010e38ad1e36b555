// Stand-in for the Android host API (Android.Util.TypedValue): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Util;

public class TypedValue : Java.Lang.Object
{
	public const int ComplexUnitDip = 1;
	public static float ComplexToDimension(int data, DisplayMetrics metrics) => (data >> 8) * (((data & 15) == 1 || (data & 15) == 2) ? metrics.Density : 1f);
	public int Data { get; set; }
	public int ResourceId { get; set; }
	public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit == ComplexUnitType.Dip || unit == ComplexUnitType.Sp ? value * metrics.Density : value;
}
