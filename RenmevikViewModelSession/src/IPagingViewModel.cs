/*
 * Declares the pager contract used by the paging listers. It has commands and methods for moving
 * between pages and changing page size, read-only counts and item ranges, a frozen flag with a
 * notification hook, and a PagingMode. Listers read TotalPageCount to decide whether paging shows,
 * and call SelectPage with CurrentPageIndex to reselect the current page.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Session
{
	public enum PagingMode
	{
		/// <summary>
		/// The two modes are the distinct bit values 1 and 2.
		/// </summary>
		PAGINGMODE_REPLACE_UPON_NEWPAGE = 1,
		PAGINGMODE_ADD_UPON_NEWPAGE = 1 << 1
	}

	public interface IPagingViewModel : INotifyPropertyChanged
	{
		ICommand SelectPageCommand { get; }
		ICommand IncrementPageIndexCommand { get; }
		ICommand DecrementPageIndexCommand { get; }
		ICommand GoToFirstPageCommand { get; }
		ICommand GoToLastPageCommand { get; }
		ICommand ChangeItemPerPageCommand { get; }

		PagingMode PagingMode { get; set; }

		long ItemPerPage { get; }
        long CurrentPageIndex { get; }
		long TotalItemCount { get; }
        long TotalPageCount { get; }

		bool IsFirstPage { get; }
		bool IsLastPage { get; }

		long FirstItemIndex { get; }
		long LastItemIndex { get; }
		long MaxLastItemIndex { get; }

		bool CanIncrementPageIndex { get; }
		bool CanDecrementPageIndex { get; }
		bool CanGoToFirstPage { get; }
		bool CanGoToLastPage { get; }


		int PageIndexListMaxSize { get; set; }
		long[]	PageIndexList { get; }

		long[] SupportedItemPerPageList { get; }

		long? SelectedSupportedItemPerPage { get; set; }
		bool CanSelectSupportedItemPerPage { get; }

		bool ShouldAddItems();
		void IncrementPageIndex();
		void DecrementPageIndex();
		void GoToFirstPage();
		void GoToLastPage();

		bool CanSelectPage(long pageIndex);
		void SelectPage(long pageIndex);
		void SelectPageForItem(long itemIndex);

		bool CanChangeItemPerPage(long itemPerPage);
		void ChangeItemPerPage(long itemPerPage);

		void UpdateSupportedItemPerPageList(long[] supportedItemPerPageList, long selectedItemPerPage);
		void ResetPageIndexAndTotalItemCount();

		/// <summary>
		/// Listers call NotifyChangeForNewFrozenState when their retrieval state flips.
		/// </summary>
		bool IsFrozen { get; set; }

		void NotifyChangeForNewFrozenState();

        long GetNextStartItemIndex();
        long GetNextEndItemIndex();

	}
}
