// Stand-in for the Android host API (Android.Text.Html): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text;

/// <summary>HTML to styled text: here the text without its tags and entities decoded.</summary>
public static class Html
{
	public static ISpanned FromHtml(string source) => SpannableString.ValueOf(System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase), "<[^>]*>", "")));
	public static ISpanned FromHtml(string source, FromHtmlOptions flags) => FromHtml(source);
}
