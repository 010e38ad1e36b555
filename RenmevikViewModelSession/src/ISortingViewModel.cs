/*
 * Declares a sorter initialised from a search context that sorts by a chosen sorting context. The
 * extended form adds the context list and layout, plus the frozen-state notice that listers
 * forward.
 */
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
    public enum SortingListLayoutEnum
    {
        Horizontal,
        Vertical
    }

	public interface ISortingViewModel : INotifyPropertyChanged
	{
		ICommand SortCommand { get; }

        SortingContext SortingContext { get; }
        void InitSortingContext(SearchContext searchContext);

        void Sort(SortingContext sortingContext);
		bool CanSort(SortingContext sortingContext);
	}

    public interface ISortingViewModelExtended : ISortingContextProvider, ISortingViewModel
    {
        void NotifyChangeForNewFrozenState();
    }
}
