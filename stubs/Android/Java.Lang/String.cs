// Stand-in for the Android host API (Java.Lang.String): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

/// <summary>Host string wrapper.</summary>
public class String : Object, ICharSequence
{
	readonly string m_value;
	public String(string value) { m_value = value ?? ""; }
	public String(byte[] bytes, string charsetName) { m_value = System.Text.Encoding.GetEncoding(charsetName).GetString(bytes); }
	public override string ToString() => m_value;
	public int Length() => m_value.Length;
	public static implicit operator String(string s) => s == null ? null : new String(s);
}
