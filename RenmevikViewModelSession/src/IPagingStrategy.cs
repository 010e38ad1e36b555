/*
 * Declares the paging contract that a paging view model relies on: the item and page counts and
 * the current page's position as read-only properties, and the commands that change them. Each
 * navigation step, whether changing the page size, selecting a page, moving one page either way,
 * or jumping to the first or last page, is paired with a Can method.
 */
using System.ComponentModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// How a paging view model moves through a lister's content: by replacing the shown page or by
    /// adding pages to what is shown.
    /// </summary>
    public interface IPagingStrategy : INotifyPropertyChanged
    {
        PagingMode PagingMode { get; }
        long TotalItemCount { get; }
        long ItemPerPage { get; }
        long CurrentPageIndex { get; }
        bool IsFirstPage { get; }
        bool IsLastPage { get; }
        long TotalPageCount { get; }
        long FirstItemIndex { get; }
        long LastItemIndex { get; }

        bool ShouldAddItems();
        void ResetPageIndexAndTotalItemCount();
        void ChangeTotalItemCount(long totalItemCount);
        void ChangeItemPerPage(long itemPerPage);
        /// <summary>
        /// Each Can method answers for the step declared beside it, so a view can enable or disable
        /// that step's control without running it.
        /// </summary>
        bool CanChangeItemPerPage(long itemPerPage);
        void SelectPage(long pageIndex);
        bool CanSelectPage(long pageIndex);
        void IncrementPageIndex();
        bool CanIncrementPageIndex();
        void DecrementPageIndex();
        bool CanDecrementPageIndex();
        void GoToFirstPage();
        bool CanGoToFirstPage();
        void GoToLastPage();
        bool CanGoToLastPage();
        long GetNextStartItemIndex();
        long GetNextEndItemIndex();
        long[] GetPageIndexList(long pagesCount);
        void SelectPageForItem(long itemIndex);
    }
}
