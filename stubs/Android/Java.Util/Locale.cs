// Stand-in for the Android host API (Java.Util.Locale): a plain replacement holding only what the app calls; it does no device work.

using System.Globalization;

namespace Java.Util;

/// <summary>A language and country.</summary>
public sealed class Locale : Java.Lang.Object
{
	public Locale(string language) : this(language, "") { }
	public Locale(string language, string country) { Language = language ?? ""; Country = country ?? ""; }
	public string Language { get; }
	public string Country { get; }
	public static Locale Default
	{
		get
		{
			var c = CultureInfo.CurrentUICulture;
			var parts = c.Name.Split('-');
			return new Locale(c.TwoLetterISOLanguageName == "iv" ? "en" : c.TwoLetterISOLanguageName, parts.Length > 1 ? parts[1] : "");
		}
	}
	public static Locale English { get; } = new Locale("en");
	public static Locale Us { get; } = new Locale("en", "US");
	public string DisplayLanguage => Language;
	public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;
}
