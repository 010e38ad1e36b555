// Stand-in for the Android host API (Android.Util.Range): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Util;

/// <summary>An inclusive range of values.</summary>
public sealed class Range : Java.Lang.Object
{
	public Range(Java.Lang.Object lower, Java.Lang.Object upper) { Lower = lower; Upper = upper; }
	public Range(int lower, int upper) : this(new Java.Lang.Integer(lower), new Java.Lang.Integer(upper)) { }
	public Java.Lang.Object Lower { get; }
	public Java.Lang.Object Upper { get; }
}
