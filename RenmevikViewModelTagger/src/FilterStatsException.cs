using System;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// A filter statistics call made out of order (a document or filter added twice, or removed
	/// when absent).
	/// </summary>
	public class FilterStatsException : Exception
	{
		public FilterStatsException(string message)
			: base(message)
		{
		}
	}
}
