using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace Renmevik.Common
{
	/// <summary>
	/// Formats the values the application shows or names things with: media times (reference time,
	/// see TimeConversion), durations, dates, sizes, file names and links.
	/// </summary>
	public static class DataFormatter
	{
		#region Constants
		/// <summary>
		/// The number of decimals of a duration shown in a list.
		/// </summary>
		public const int DEFAULT_DURATION_DECIMALS_FORMATTER = 0;

		/// <summary>
		/// A FormatDateTime format: day, month and a two digit year.
		/// </summary>
		public const string YEAR_DATE_ON_2_DIGIT_FORMATTER = "{0:dd/MM/yy}";
		#endregion

		#region Media times
		/// <summary>
		/// Formats a reference time as m:ss, or h:mm:ss from one hour on, with a number of
		/// decimals of a second; for example 754.5 seconds with 1 decimal gives "12:34.5".
		/// </summary>
		/// <param name="referenceTime">The time, in reference time units.</param>
		/// <param name="decimals">The number of decimals of a second.</param>
		/// <param name="roundUp">true to round up to the last decimal shown (a duration never shows shorter than it is), false to cut the rest (a position never shows later than it is).</param>
		/// <param name="alwaysShowHours">true to show the hours below one hour too (0:12:34).</param>
		public static string FormatReferenceTime(this long referenceTime, int decimals, bool roundUp = false, bool alwaysShowHours = false)
		{
			decimals = System.Math.Max(0, System.Math.Min(7, decimals));
			bool negative = referenceTime < 0;
			long units = System.Math.Abs(referenceTime);
			long step = TimeConversion.ReferenceTimeUnitsPerSecond;
			for (int i = 0; i < decimals; i++)
				step /= 10;
			long steps = roundUp ? (units + step - 1) / step : units / step;
			long fractions = 1;
			for (int i = 0; i < decimals; i++)
				fractions *= 10;
			long totalSeconds = steps / fractions;
			long fraction = steps % fractions;

			long hours = totalSeconds / 3600;
			long minutes = (totalSeconds / 60) % 60;
			long seconds = totalSeconds % 60;
			StringBuilder text = new StringBuilder();
			if (negative && steps != 0)
				text.Append('-');
			if (hours > 0 || alwaysShowHours)
				text.Append(hours.ToString(CultureInfo.InvariantCulture)).Append(':').Append(minutes.ToString("00", CultureInfo.InvariantCulture));
			else
				text.Append(minutes.ToString(CultureInfo.InvariantCulture));
			text.Append(':').Append(seconds.ToString("00", CultureInfo.InvariantCulture));
			if (decimals > 0)
				text.Append(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Append(fraction.ToString(new string('0', decimals), CultureInfo.InvariantCulture));
			return text.ToString();
		}

		/// <summary>
		/// Formats a reference time with a pattern of hour (h, hh), minute (m, mm), second (s, ss,
		/// S, SS) and hundredth (00) fields, other characters kept; for example 1 h 2 min 3.45 s with
		/// "h_m_SS_00" gives "1_2_03_45".
		/// </summary>
		public static string FormatReferenceTimeHMS(long referenceTime, string format)
		{
			long units = System.Math.Abs(referenceTime);
			long totalSeconds = units / TimeConversion.ReferenceTimeUnitsPerSecond;
			long hundredths = (units % TimeConversion.ReferenceTimeUnitsPerSecond) / (TimeConversion.ReferenceTimeUnitsPerSecond / 100);
			StringBuilder text = new StringBuilder();
			if (referenceTime < 0)
				text.Append('-');
			for (int i = 0; i < format.Length; )
			{
				char c = format[i];
				int count = 1;
				while (i + count < format.Length && format[i + count] == c)
					count++;
				long value;
				switch (c)
				{
					case 'h': value = totalSeconds / 3600; break;
					case 'm': value = (totalSeconds / 60) % 60; break;
					case 's':
					case 'S': value = totalSeconds % 60; break;
					case '0': value = hundredths; break;
					default: value = -1; break;
				}
				if (value < 0)
					text.Append(c, count);
				else
					text.Append(value.ToString(new string('0', count), CultureInfo.InvariantCulture));
				i += count;
			}
			return text.ToString();
		}

		/// <summary>
		/// Formats a duration in words: "45 s", "2 min 5 s", "1 h 2 min".
		/// </summary>
		public static string FormatDurationNatural(TimeSpan duration)
		{
			long totalSeconds = (long)System.Math.Floor(System.Math.Abs(duration.TotalSeconds));
			long hours = totalSeconds / 3600;
			long minutes = (totalSeconds / 60) % 60;
			long seconds = totalSeconds % 60;
			string sign = duration < TimeSpan.Zero ? "-" : string.Empty;
			if (hours > 0)
				return minutes > 0 ? string.Format("{0}{1} h {2} min", sign, hours, minutes) : string.Format("{0}{1} h", sign, hours);
			if (minutes > 0)
				return seconds > 0 ? string.Format("{0}{1} min {2} s", sign, minutes, seconds) : string.Format("{0}{1} min", sign, minutes);
			return string.Format("{0}{1} s", sign, seconds);
		}
		#endregion

		#region Dates
		/// <summary>
		/// Formats a date with a composite format of one argument, for example "{0:y}".
		/// </summary>
		public static string FormatDateTime(DateTime dateTime, string format, CultureInfo culture)
		{
			return string.Format(culture, format, dateTime);
		}

		/// <summary>
		/// Formats the week of a date with a composite format whose argument 0 is the week number
		/// of the culture's calendar and argument 1 the date.
		/// </summary>
		public static string FormatCalendarWeek(DateTime dateTime, string format, CultureInfo culture)
		{
			DateTimeFormatInfo dateFormat = culture.DateTimeFormat;
			int week = culture.Calendar.GetWeekOfYear(dateTime, dateFormat.CalendarWeekRule, dateFormat.FirstDayOfWeek);
			return string.Format(culture, format, week, dateTime);
		}

		/// <summary>
		/// Gives the default name of an item created at a date: "yyyy-MM-dd HH:mm".
		/// </summary>
		public static string FormatNameBasedOnDateTime(DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Gives a name which sorts like the date and fits in a file name: "yyyy-MM-dd_HH-mm-ss".
		/// </summary>
		public static string CreateUniversalSortableNameFromDateTime(DateTime dateTime)
		{
			return dateTime.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
		}
		#endregion

		#region Others
		/// <summary>
		/// Formats a size in bytes with the largest unit which keeps it from 1 (B, KB, MB, GB, TB
		/// of 1024), one decimal from KB on: for example 1536 gives "1.5 KB".
		/// </summary>
		public static string FormatByteSize(double bytes)
		{
			string[] units = { "B", "KB", "MB", "GB", "TB" };
			int unit = 0;
			double size = bytes;
			while (System.Math.Abs(size) >= 1024 && unit < units.Length - 1)
			{
				size /= 1024;
				unit++;
			}
			return unit == 0 ? string.Format("{0:0} {1}", size, units[unit]) : string.Format("{0:0.0} {1}", size, units[unit]);
		}

		/// <summary>
		/// Removes the accents and other combining marks: "Équipe" gives "Equipe".
		/// </summary>
		public static string RemoveDiacritics(string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			string decomposed = text.Normalize(NormalizationForm.FormD);
			StringBuilder result = new StringBuilder(decomposed.Length);
			foreach (char c in decomposed)
			{
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
					result.Append(c);
			}
			return result.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// Builds the HTML of a link: &lt;a href="url" target="target"&gt;message&lt;/a&gt;, the values
		/// HTML encoded.
		/// </summary>
		public static string CreateHyperlinkCode(string url, string message, string target)
		{
			StringBuilder html = new StringBuilder();
			html.Append("<a href=\"").Append(WebUtility.HtmlEncode(url)).Append('"');
			if (!string.IsNullOrEmpty(target))
				html.Append(" target=\"").Append(WebUtility.HtmlEncode(target)).Append('"');
			html.Append('>').Append(WebUtility.HtmlEncode(message)).Append("</a>");
			return html.ToString();
		}
		#endregion
	}
}
