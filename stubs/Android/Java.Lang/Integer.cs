// Stand-in for the Android host API (Java.Lang.Integer): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public sealed class Integer : Object
{
	public const int MaxValue = int.MaxValue;
	public const int MinValue = int.MinValue;
	readonly int m_value;
	public Integer(int value) { m_value = value; }
	public int IntValue() => m_value;
	public override string ToString() => m_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	public static int ParseInt(string s)
	{
		if (!int.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out int v)) throw new NumberFormatException("For input string: \"" + s + "\"");
		return v;
	}
}
