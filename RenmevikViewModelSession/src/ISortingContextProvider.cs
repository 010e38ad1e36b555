/*
 * Exposes the selectable sorting contexts as a read-only observable collection, plus the selected
 * context and a horizontal or vertical layout for the sorting list, switched when
 * CanDisplaySortingListLayout allows.
 */
using System.Collections.ObjectModel;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
    public interface ISortingContextProvider
    {
        ReadOnlyObservableCollection<SortingContext> SupportedSortingContextList { get;}
        SortingContext SelectedSupportedSortingContext { get; set; }
        bool CanSelectSupportedSortingContext { get; }

        SortingListLayoutEnum SortingListLayout { get; }
        bool IsSortingListLayoutHorizontal { get; }
        bool IsSortingListLayoutVertical { get; }

        void DisplaySortingListLayout(SortingListLayoutEnum sortingListLayout);
        bool CanDisplaySortingListLayout(SortingListLayoutEnum sortingListLayout);
    }
}
