// Stand-in for the Android host API (Java.Lang.Long): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public sealed class Long : Object
{
	readonly long m_value;
	public Long(long value) { m_value = value; }
	public long LongValue() => m_value;
	public override string ToString() => m_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	public static long ParseLong(string s)
	{
		if (!long.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out long v)) throw new NumberFormatException("For input string: \"" + s + "\"");
		return v;
	}
}
