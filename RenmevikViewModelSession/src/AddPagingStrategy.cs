using System;
using Renmevik.Common;
using System.ComponentModel;

namespace Renmevik.ViewModel.Session
{
	/// <summary>
	/// Paging strategy that uses add mode (e.g. Increments the ItemPerPage at each SelectPage).
	/// </summary>
	public class AddPagingStrategy : BindableObject, IPagingStrategy
	{
		/// <summary>
		/// Backing field for the ContentListerViewModel property
		/// </summary>
		private IContentListerViewModel m_contentListerViewModel;

		/// <summary>
		/// Backing field for ItemPerPage property
		/// </summary>
		private long m_itemPerPage;

		/// <summary>
		/// Backing field for TotalItemCount property
		/// </summary>
		private long m_totalItemCount;

		/// <summary>
		/// Index of the last item index selected
		/// </summary>
		private long m_lastItemIndex = -1;

		/// <summary>
		/// Backing field for NextStartItemIndex property
		/// </summary>
		private long m_nextStartItemIndex;

		/// <summary>
		/// Backing field for NextEndItemIndex property
		/// </summary>
		private long m_nextEndItemIndex;

		/// <summary>
		/// Initializes a new instance of the Renmevik.ViewModel.Session.AddPagingStrategy class.
		/// </summary>
		/// <param name="contentListerViewModel">
		/// The object that will use the paging strategy to manage its paging behavior.
		/// </param>
		/// <param name="itemPerPage">Number of items per page.</param>
		public AddPagingStrategy(IContentListerViewModel contentListerViewModel, long itemPerPage)
		{
			// The handler is attached here and never detached, so the lister keeps this strategy
			// alive while it lives.
			m_contentListerViewModel = Guard.ArgumentNull("contentListerViewModel", contentListerViewModel);
			m_contentListerViewModel.PropertyChanged += ContentLister_PropertyChanged;
			// Items per page must be at least 1, which also keeps the divisions below from
			// dividing by zero.
			m_itemPerPage = Guard.ArgumentBelowLowerBound("itemPerPage", itemPerPage, 1);
		}

		/// <summary>
		/// Updates the paging information based on the state of the ContentLister.
		/// </summary>
		/// <param name="sender">
		/// The object raising the event.
		/// </param>
		/// <param name="e">
		/// The event data.
		/// </param>
		private void ContentLister_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "ContentCount"))
			{
                // The last shown index follows the lister's count: 25 items give 24, and an empty
                // list gives -1.
                m_lastItemIndex = m_contentListerViewModel.ContentCount - 1;
			}
		}

		#region IPagingStrategy methods

		/// <summary>
		/// Gets the paging mode.
		/// </summary>
		public PagingMode PagingMode
		{
			get { return PagingMode.PAGINGMODE_ADD_UPON_NEWPAGE; }
		}

		/// <summary>
		/// Gets the total count of items.
		/// </summary>
		public long TotalItemCount
		{
			get { return m_totalItemCount; }
			private set
			{
				m_totalItemCount = value;
				RaisePropertyChanged("TotalItemCount");
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items per page.
		/// </summary>
		public long ItemPerPage
		{
			get { return m_itemPerPage; }
			private set
			{
				m_itemPerPage = value;
				RaisePropertyChanged("ItemPerPage");
			}
		}

		/// <summary>
		/// Gets the index of the current page
		/// </summary>
		public long CurrentPageIndex
		{
			// Integer division; with 10 per page, a last index of 24 gives (24-1)/10 = 2, and the
			// reset value -1 gives -2/10 = 0.
			get { return (m_lastItemIndex - 1)/m_itemPerPage; }
		}

		/// <summary>
		/// Gets a value indicating whether the current page is the first one.
		/// </summary>
		public bool IsFirstPage
		{
			get { return (CurrentPageIndex == 0); }
		}

		/// <summary>
		/// Gets a value indicating whether the current page is the last one.
		/// </summary>
		public bool IsLastPage
		{
			// Last page when everything is loaded, for example last index 49 of 50 items, or when
			// the page index reaches total/perPage.
			get { return m_lastItemIndex >= m_totalItemCount - 1 || CurrentPageIndex == m_totalItemCount / m_itemPerPage; }
		}

		/// <summary>
		/// Gets the total number of pages.
		/// </summary>
		public long TotalPageCount
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets the index of the item corresponding to the beginning of the current page.
		/// </summary>
		public long FirstItemIndex
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets the index of the item corresponding to the end of the current page.
		/// </summary>
		public long LastItemIndex
		{
		    get { return m_lastItemIndex; }
		}

		/// <summary>
		/// Indicates whether items should be added after every call to DisplayContent.
		/// </summary>
		public bool ShouldAddItems()
		{
			return true;
		}

		/// <summary>
		/// Resets the paging information to their initial values.
		/// </summary>
		public void ResetPageIndexAndTotalItemCount()
		{
			TotalItemCount = 0;
            m_lastItemIndex = -1;
		}

		/// <summary>
		/// Updates the total item count.
		/// </summary>
		/// <param name="totalItemCount">New total item count.</param>
		public void ChangeTotalItemCount(long totalItemCount)
		{
			TotalItemCount = totalItemCount;
		}

		/// <summary>
		/// Changes the item per page count.
		/// </summary>
		/// <param name="itemPerPage">New items per page count.</param>
		public void ChangeItemPerPage(long itemPerPage)
		{
			// Only the field changes and the notification is raised; loaded items and the last
			// index stay as they are.
			m_itemPerPage = Guard.ArgumentBelowLowerBound("itemPerPage", itemPerPage, 1);
			RaisePropertyChanged("ItemPerPage");
		}

		/// <summary>
		/// Indicates whether the paging parameters can change. This is the case if the client can see the whole content.
		/// </summary>
		/// <param name="itemPerPage"> Number of item per page.</param>
		public bool CanChangeItemPerPage(long itemPerPage)
		{
			return true;
		}

		/// <summary>
		/// Selects the page with the specified index.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		public void SelectPage(long pageIndex)
		{
			// Only page 1 advances the next indexes; page 0 just redisplays without recomputing.
			if (pageIndex == 1)
			{
				ComputeNextItemIndexes();
			}

			// The page index can change at this stage after DisplayContent if LastPage is updated
			m_contentListerViewModel.DisplayContent();
		}

		/// <summary>
		/// Indicates whether the page can be selected.
		/// </summary>
		/// <param name="pageIndex">Page index.</param>
		public bool CanSelectPage(long pageIndex)
		{
		    return pageIndex == 0 || pageIndex == 1;
		}

		/// <summary>
		/// Goes to next page.
		/// </summary>
		public void IncrementPageIndex()
		{
			// Goes through SelectPage, so the next range is computed only when CurrentPageIndex is
			// 0.
			SelectPage(CurrentPageIndex + 1);
		}

		/// <summary>
		/// Indicates whether the page index can be incremented.
		/// </summary>
		public bool CanIncrementPageIndex()
		{
			return !IsLastPage;
		}

		/// <summary>
		/// Goes to previous page.
		/// </summary>
		public void DecrementPageIndex()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Indicates whether the page index can be decremented.
		/// </summary>
		public bool CanDecrementPageIndex()
		{
		    return false;
		}

		/// <summary>
		/// Goes to first page.
		/// </summary>
		public void GoToFirstPage()
		{
			SelectPage(0);
		}

		/// <summary>
		/// Indicates whether the paging strategy supports going to the first page.
		/// </summary>
		public bool CanGoToFirstPage()
		{
			return true;
		}

		/// <summary>
		/// Goes to last page.
		/// </summary>
		public void GoToLastPage()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Indicates whether the paging strategy supports going to the last page.
		/// </summary>
		public bool CanGoToLastPage()
		{
		    return false;
		}

		/// <summary>
		/// Gets the index of the item that would correspond to the 
		/// beginning of the current page(that has not been displayed yet).
		/// </summary>
		public long GetNextStartItemIndex()
		{
			ComputeNextItemIndexes();
			return m_nextStartItemIndex;
		}

		/// <summary>
		/// Gets the index of the item that would correspond to the 
		/// end of the current page(that has not been displayed yet).
		/// </summary>
		public long GetNextEndItemIndex()
		{
			ComputeNextItemIndexes();
			return m_nextEndItemIndex;
		}

		/// <summary>
		/// Gets the list of page indexes.
		/// </summary>
		/// <param name="pagesCount"></param>
		/// <returns></returns>
		public long[] GetPageIndexList(long pagesCount)
		{
			// page indexes have no meaning here
			return new long[1];
		}

		/// <summary>
		/// Selects a page corresponding to the given item index.
		/// </summary>
		/// <param name="itemIndex">
		/// Index of the item to search in the current page.
		/// </param>
		public void SelectPageForItem(long itemIndex)
		{
			// item index has no meaning here
			SelectPage(0);
		}

		#endregion

		/// <summary>
		/// Computes the next start and end items indexes that would be displayed when calling IncrementPageIndex
		/// </summary>
		private void ComputeNextItemIndexes()
		{
			// With last index 19, 10 per page and 25 items, the next range is 20 to 24 since 29
			// would go past the end; with last index -1 the range is 0 to 9 whatever the total.
			m_nextStartItemIndex = m_lastItemIndex + 1;

			if (m_lastItemIndex == -1)
			{
				m_nextEndItemIndex = m_itemPerPage - 1;
			}
			else if (m_lastItemIndex + m_itemPerPage < m_totalItemCount - 1)
			{
				m_nextEndItemIndex = m_lastItemIndex + m_itemPerPage;
			}
			else
			{
				m_nextEndItemIndex = m_totalItemCount - 1;
			}
		}
	}
}
