/*
 * Extends search with a FilterMask, set alone or together with a search string. Settable flags
 * choose whether string searches and color or keyword filtering keep each other's current values.
 */
using System.ComponentModel;

namespace Renmevik.ViewModel.Session
{
	public interface ISearchFilterMaskViewModel: ISearchViewModel, INotifyPropertyChanged
	{
		bool HasColorFiltering { get; }
		bool KeepColorFilterMaskWhenSearchingString { get; set; }
		bool KeepSearchStringWhenColorFiltering { get; set; }
        bool KeepKeywordFiltersWhenSearchingString { get; set; }
        bool KeepKeywordFiltersWhenColorFiltering { get; set; }
        bool UseUndefinedColorForFiltering { get; set; }
				
		FilterMask FilterMask { get; }
		void SetFilterMask(FilterMask filterMask);
		void SetSearchStringAndFilterMask(string stringToSearch, FilterMask filterMask);
	}
}
