/*
 * Pages through content by replacing it: each page selection clears the lister's content, moves to
 * a clamped page index and asks the lister to display again, and ShouldAddItems always returns
 * false. The owner pushes in the item count and the page size. Page count, first and last item
 * indexes and the first and last flags are derived from these two values. Setters raise change
 * notifications for ItemPerPage, TotalItemCount and CurrentPageIndex, which the owning view model
 * forwards.
 */
using System;
using Renmevik.Common;
namespace Renmevik.ViewModel.Session
{
	public class ReplacePagingStrategy : Renmevik.Common.BindableObject, Renmevik.ViewModel.Session.IPagingStrategy
	{
		private IContentListerViewModel m_contentListerViewModel;
		private long m_itemPerPage;
		private long m_totalItemCount;
		private long m_currentPageIndex;
		public ReplacePagingStrategy(IContentListerViewModel contentListerViewModel, long itemPerPage)
		{
			m_contentListerViewModel = Guard.ArgumentNull<IContentListerViewModel>("contentListerViewModel", contentListerViewModel);
			// Guard checks the page size against a lower bound of 1 before it is stored.
			m_itemPerPage = Guard.ArgumentBelowLowerBound("itemPerPage", itemPerPage, 1L);
		}
		public PagingMode PagingMode
		{
			get
			{
				return PagingMode.PAGINGMODE_REPLACE_UPON_NEWPAGE;
			}
		}
		public long TotalItemCount
		{
			get
			{
				return m_totalItemCount;
			}
			private set
			{
				m_totalItemCount = value;
				base.RaisePropertyChanged("TotalItemCount");
			}
		}
		public long ItemPerPage
		{
			get
			{
				return m_itemPerPage;
			}
			private set
			{
				m_itemPerPage = value;
				base.RaisePropertyChanged("ItemPerPage");
			}
		}
		public long CurrentPageIndex
		{
			get
			{
				return m_currentPageIndex;
			}
			private set
			{
				m_currentPageIndex = value;
				base.RaisePropertyChanged("CurrentPageIndex");
			}
		}
		public bool IsFirstPage
		{
			get
			{
				return m_currentPageIndex <= 0;
			}
		}
		public bool IsLastPage
		{
			get
			{
				return CurrentPageIndex >= TotalPageCount - 1;
			}
		}
		public long TotalPageCount
		{
			get
			{
				// An empty list still counts as one page, so page 0 is both first and last; 45
				// items at 20 per page give ceil(2.25) = 3 pages.
				if (TotalItemCount == 0)
				{
					return 1L;
				}
				return (long)System.Math.Ceiling((double)TotalItemCount / (double)ItemPerPage);
			}
		}
		public long FirstItemIndex
		{
			get
			{
				// Zero-based; page 2 at 20 per page starts at item 40.
				return CurrentPageIndex * ItemPerPage;
			}
		}
		public long LastItemIndex
		{
			get
			{
				if (TotalItemCount > 0)
				{
					// Clamped to the last existing item, so page 2 with 45 items ends at 44, not
					// 59; with no items the result is -1.
					return System.Math.Min(FirstItemIndex + ItemPerPage - 1, TotalItemCount - 1);
				}
				return -1L;
			}
		}
		public bool ShouldAddItems()
		{
			return false;
		}
		public void ResetPageIndexAndTotalItemCount()
		{
			CurrentPageIndex = 0L;
			TotalItemCount = 0L;
		}
		public void ChangeTotalItemCount(long totalItemCount)
		{
			TotalItemCount = totalItemCount;
		}
		public void ChangeItemPerPage(long itemPerPage)
		{
			Guard.ArgumentBelowLowerBound("itemPerPage", itemPerPage, 1L);
			// A request for the same size does nothing. Otherwise the old size is saved before the
			// setter overwrites it, so UpdatePageIndex can compare the two.
			if (m_itemPerPage != itemPerPage)
			{
				long itemPerPage2 = m_itemPerPage;
				ItemPerPage = itemPerPage;
				UpdatePageIndex(itemPerPage2, m_itemPerPage);
			}
		}
		public bool CanChangeItemPerPage(long itemPerPage)
		{
			return true;
		}
		public void SelectPage(long pageIndex)
		{
			m_contentListerViewModel.ClearContent();
			// Content is cleared before the index moves and displayed after, so the lister shows
			// only the new page.
			CurrentPageIndex = GetValidPageIndex(pageIndex);
			m_contentListerViewModel.DisplayContent();
		}
		public bool CanSelectPage(long pageIndex)
		{
			// GetValidPageIndex clamps out-of-range requests, so a changed result marks them
			// invalid; the current page is refused too.
			bool isCurrentPage = CurrentPageIndex == pageIndex;
			bool isValidIndex = GetValidPageIndex(pageIndex) == pageIndex;
			return !isCurrentPage && isValidIndex;
		}
		public void IncrementPageIndex()
		{
			SelectPage(CurrentPageIndex + 1);
		}
		public bool CanIncrementPageIndex()
		{
			return !IsLastPage;
		}
		public void DecrementPageIndex()
		{
			SelectPage(CurrentPageIndex - 1);
		}
		public bool CanDecrementPageIndex()
		{
			return !IsFirstPage;
		}
		public void GoToFirstPage()
		{
			m_contentListerViewModel.ClearContent();
			SelectPage(0L);
		}
		public bool CanGoToFirstPage()
		{
			return !IsFirstPage;
		}
		public void GoToLastPage()
		{
			SelectPage(TotalPageCount - 1);
		}
		public bool CanGoToLastPage()
		{
			return !IsLastPage;
		}
		public long GetNextStartItemIndex()
		{
			return FirstItemIndex;
		}
		public long GetNextEndItemIndex()
		{
			// Without content data the end is a full page past FirstItemIndex, not clamped to
			// TotalItemCount.
			if (!m_contentListerViewModel.HasContentData)
			{
				return FirstItemIndex + ItemPerPage - 1;
			}
			return LastItemIndex;
		}
		/// <summary>
		/// Same windowing as the page list in PagingViewModel; for example, pagesCount 3 with
		/// current page 0 of 10 gives pages 0 to 2.
		/// </summary>
		public long[] GetPageIndexList(long pagesCount)
		{
			if (pagesCount <= 0)
			{
				return new long[0];
			}
			if (pagesCount == 1)
			{
				if (TotalPageCount != 1)
				{
					return new long[] { CurrentPageIndex };
				}
				return new long[0];
			}
			long halfWindow = pagesCount / 2;
			long firstPage = 0L;
			long lastPage = TotalPageCount - 1;
			if (CurrentPageIndex - halfWindow >= 0 && CurrentPageIndex + halfWindow <= TotalPageCount - 1)
			{
				firstPage = CurrentPageIndex - halfWindow;
				lastPage = CurrentPageIndex + halfWindow;
			}
			else if (CurrentPageIndex - halfWindow < 0)
			{
				lastPage = System.Math.Min(TotalPageCount - 1, firstPage + pagesCount - 1);
			}
			else if (CurrentPageIndex + halfWindow >= TotalPageCount)
			{
				firstPage = System.Math.Max(0L, lastPage - pagesCount + 1);
			}
			long windowSize = lastPage - firstPage + 1;
			if (windowSize > 1)
			{
				long[] pageIndexes = new long[windowSize];
				for (long offset = 0L; offset < pageIndexes.Length; offset++)
				{
					pageIndexes[offset] = firstPage + offset;
				}
				return pageIndexes;
			}
			return new long[0];
		}
		public void SelectPageForItem(long itemIndex)
		{
			if (ItemPerPage > 0)
			{
				// Maps an item to its page, so item 45 at 20 per page is on page 2. The page is
				// selected only when it differs from the current one, which avoids a clear and
				// display cycle.
				long itemPageIndex = (long)System.Math.Floor(itemIndex / (double)ItemPerPage);
				if (CurrentPageIndex != itemPageIndex)
				{
					SelectPage(itemPageIndex);
				}
			}
		}
		private long GetValidPageIndex(long pageIndex)
		{
			long validIndex = 0L;
			// Negative indexes map to 0 and large ones to the last page; 7 with 3 pages gives 2.
			if (pageIndex >= 0)
			{
				validIndex = System.Math.Min(pageIndex, TotalPageCount - 1);
			}
			return validIndex;
		}
		private void UpdatePageIndex(long oldItemPerPage, long newItemPerPage)
		{
			// Scales the page index so the old first item stays in view: going from 20 to 50 per
			// page, page 5 (items 100 to 119) becomes floor(5 × 0.4) = 2, which covers items 100
			// to 149. No page is selected while the lister has no content data.
			double sizeRatio = ((oldItemPerPage != 0) ? ((double)oldItemPerPage / newItemPerPage) : 1.0);
			long pageIndex = (long)System.Math.Floor((double)CurrentPageIndex * sizeRatio);
			if (m_contentListerViewModel != null && m_contentListerViewModel.HasContentData)
			{
				SelectPage(pageIndex);
			}
		}
	}
}
