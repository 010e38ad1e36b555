using System;
using System.Collections.Generic;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// How the filter panel shows its categories and values: their sort orders, a custom category
	/// order (category ids) and display options.
	/// </summary>
	public class FilterDisplaySettings
	{
		public enum FilterSortingEnum
		{
			NameAscending,
			OccurenceDescending,
		}

		[Flags]
		public enum FilterDisplayOptionsEnum
		{
			None = 0,
			ShowCollapsed = 1,
		}

		public FilterSortingEnum CategorySorting { get; set; }

		public FilterSortingEnum ValueSorting { get; set; }

		public List<string> FilterOrderInfoList { get; set; }

		public FilterDisplayOptionsEnum FilterDisplayOptions { get; set; }
	}
}
