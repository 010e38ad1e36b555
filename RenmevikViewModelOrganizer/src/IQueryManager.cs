/*
 * Holds the search, filter and navigation contexts behind a query. Each action has a Can guard:
 * clearing filters, searching, searching in segments and sorting. StringToSearch and FilterSource
 * are settable inputs, and HasFilter reports an active filter.
 */
using Renmevik.Library.Base;
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	public interface IQueryManager : INotifyPropertyChanged
	{
		SearchContext SearchContext { get; }
		FilterContext FilterContext { get; }
		NavigationContext NavigationContext { get; }
		string StringToSearch { get; set; }
		IFilter.FilterSourceFlags FilterSource { get; set; }

		bool HasFilter { get; }
		void ClearAllFilter();
		bool CanClearAllFilter();
		void Search(String stringToSearch);
		bool CanSearch(String stringToSearch);
		void SearchInSegment(String stringToSearch);
		bool CanSearchInSegment(String stringToSearch);
		void Sort(SortingContext sortingContext);
		bool CanSort(SortingContext sortingContext);
	}
}
