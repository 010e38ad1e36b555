/*
 * Joins a keyword's entries into one display string, with " - " as the default separator, so
 * entries "a" and "b" become "a - b".
 */
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// Keyword format to display in textBox
	/// </summary>
	public class KeywordFormatter
	{
		public static string FormatKeyword(Keyword keyword)
		{
			return FormatKeyword(keyword, " - ");
		}

		public static string FormatKeyword(Keyword keyword, string separator)
		{
			if (keyword != null)
			{
				string keywordStr = string.Empty;
				for (int i = 0; i < keyword.Count; i++)
				{
					keywordStr += keyword[i];

					// The separator goes only between entries, so an empty keyword gives an empty
					// string, while a null keyword gives null.
					if (i < keyword.Count - 1)
					{
						keywordStr += separator;
					}
				}
				return keywordStr;
			}
			return null;
		}
	}
}
