using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Renmevik.Common
{
	/// <summary>
	/// Writes rows of comma-separated values to a text writer; a value holding a comma, a quote or
	/// a line break is quoted, its quotes doubled.
	/// </summary>
	public class CsvWriter
	{
		private readonly TextWriter m_writer;

		public CsvWriter(TextWriter writer)
		{
			m_writer = writer;
		}

		public void WriteRow(IEnumerable<string> values)
		{
			m_writer.WriteLine(string.Join(",", values.Select(Escape)));
		}

		private static string Escape(string value)
		{
			if (value == null)
			{
				return string.Empty;
			}
			if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
			{
				return value;
			}
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}
	}
}
