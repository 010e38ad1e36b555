using System.Globalization;
using Renmevik.Common;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The form in which names are compared and searched: without accents and, if asked, in
	/// lower case ("Équipe" gives "equipe"); null gives the empty string.
	/// </summary>
	public static class StringNormalizer
	{
		public static string Normalize(string text, bool toLower)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			string result = DataFormatter.RemoveDiacritics(text);
			return toLower ? result.ToLower(CultureInfo.InvariantCulture) : result;
		}
	}
}
