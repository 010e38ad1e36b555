/*
 * Exposes paging state and navigation commands for a content lister by delegating to a swappable
 * IPagingStrategy. The constructor installs an add-style strategy, registers the command bindings
 * and listens to the lister's changes. ApplyStrategy later swaps the strategy and announces again
 * every property that depends on it. Property changes from the strategy are forwarded as the wider
 * set of view-model properties that follow from them. Every Can check also requires that the
 * lister is not frozen, and getters fall back to -1, false or 0 while no strategy is present.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Common;
namespace Renmevik.ViewModel.Session
{
	public class PagingViewModel : Renmevik.ViewModel.ViewModelBase, Renmevik.ViewModel.Session.IPagingViewModel
	{
		private const int PAGE_INDEX_LIST_MAX_SIZE = 10;
		/// <summary>
		/// Upper bound on how many page numbers PageIndexList returns; it starts at 10.
		/// </summary>
		private int m_pageIndexListMaxSize;
		/// <summary>
		/// Caller-supplied items-per-page choices; null or empty means none were supplied, and
		/// SupportedItemPerPageList then falls back to the current size.
		/// </summary>
		private long[] m_supportedItemPerPageList;
		private IContentListerViewModel m_contentListerViewModel;
		private IPagingStrategy m_strategy;
		public PagingViewModel(IContentListerViewModel contentListerViewModel, long itemPerPage)
		{
			Guard.ArgumentNull<IContentListerViewModel>("contentListerViewModel", contentListerViewModel);
			m_contentListerViewModel = contentListerViewModel;
			m_supportedItemPerPageList = null;
			m_pageIndexListMaxSize = 10;
			// The first strategy is the additive one; ApplyStrategy raises no notifications here
			// because no previous strategy exists.
			ApplyStrategy(new AddPagingStrategy(contentListerViewModel, itemPerPage));
			InitCommandBindings();
			// Frozen-state changes on the lister are copied into this view model's IsFrozen.
			m_contentListerViewModel.PropertyChanged += ContentListerViewModel_PropertyChanged;
		}
		public void ApplyStrategy(IPagingStrategy pagingStrategy)
		{
			Guard.ArgumentNull<IPagingStrategy>("pagingStrategy", pagingStrategy);
			// A strategy of the same runtime type is ignored even when it is a different instance,
			// so the current strategy keeps its page and counts.
			if (m_strategy != null && m_strategy.GetType() == pagingStrategy.GetType())
			{
				return;
			}
			bool replacing = m_strategy != null;
			if (replacing)
			{
				// The old strategy is unhooked first so it can no longer push notifications into
				// this view model.
				m_strategy.PropertyChanged -= Strategy_PropertyChanged;
			}
			m_strategy = pagingStrategy;
			m_strategy.PropertyChanged += Strategy_PropertyChanged;
			// Notifications go out only after the new strategy is subscribed, so bound views read
			// every value from it. ChangeItemPerPageCommand is refreshed separately because
			// NotifyPropertiesChangeForPageIndex does not include it.
			if (replacing)
			{
				base.RaisePropertyChanged("PagingMode");
				base.RaisePropertyChanged("ItemPerPage");
				base.RaisePropertyChanged("SelectedSupportedItemPerPage");
				base.RaisePropertyChanged("SupportedItemPerPageList");
				base.RaisePropertyChanged("TotalItemCount");
				base.RaisePropertyChanged("TotalPageCount");
				NotifyPropertiesChangeForPageIndex();
				RaiseCanExecuteChanged(ChangeItemPerPageCommand);
			}
		}
		/// <summary>
		/// Returns the shared command from OrganizerCommands; this instance handles it through the
		/// binding added in InitCommandBindings.
		/// </summary>
		public ICommand SelectPageCommand
		{
			get
			{
				return OrganizerCommands.SelectPageCommand;
			}
		}
		private void SelectPage_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			// A long parameter selects that page. Any other parameter selects the current page
			// again, which under the replacing strategy clears the content and displays it again.
			if (e.Parameter is long)
			{
				if (m_strategy != null)
				{
					m_strategy.SelectPage((long)e.Parameter);
				}
			}
			else if (m_strategy != null)
			{
				m_strategy.SelectPage(m_strategy.CurrentPageIndex);
			}
			e.Handled = true;
		}
		private void SelectPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Any parameter that is not a long leaves CanExecute at its default, which WPF sets to
			// false.
			if (e.Parameter is long)
			{
				e.CanExecute = CanSelectPage((long)e.Parameter);
			}
		}
		public bool CanSelectPage(long pageIndex)
		{
			// Needs a strategy, an unfrozen lister and the strategy's own check; for example, the
			// replacing strategy refuses the current page and any out-of-range index.
			return m_strategy != null && !m_contentListerViewModel.IsFrozen && m_strategy.CanSelectPage(pageIndex);
		}
		public ICommand IncrementPageIndexCommand
		{
			get
			{
				return OrganizerCommands.IncrementPageIndexCommand;
			}
		}
		private void IncrementPageIndex_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			IncrementPageIndex();
			e.Handled = true;
		}
		private void IncrementPageIndex_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanIncrementPageIndex;
		}
		public void IncrementPageIndex()
		{
			if (m_strategy != null)
			{
				m_strategy.IncrementPageIndex();
			}
		}
		public bool CanIncrementPageIndex
		{
			get
			{
				return m_strategy != null && !m_contentListerViewModel.IsFrozen && m_strategy.CanIncrementPageIndex();
			}
		}
		public ICommand DecrementPageIndexCommand
		{
			get
			{
				return OrganizerCommands.DecrementPageIndexCommand;
			}
		}
		private void DecrementPageIndex_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			DecrementPageIndex();
			e.Handled = true;
		}
		private void DecrementPageIndex_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanDecrementPageIndex;
		}
		public void DecrementPageIndex()
		{
			if (m_strategy != null)
			{
				m_strategy.DecrementPageIndex();
			}
		}
		public bool CanDecrementPageIndex
		{
			get
			{
				return m_strategy != null && !m_contentListerViewModel.IsFrozen && m_strategy.CanDecrementPageIndex();
			}
		}
		public ICommand GoToFirstPageCommand
		{
			get
			{
				return OrganizerCommands.GoToFirstPageCommand;
			}
		}
		private void GoToFirstPageCommand_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			GoToFirstPage();
			e.Handled = true;
		}
		private void GoToFirstPageCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanGoToFirstPage;
		}
		public void GoToFirstPage()
		{
			if (m_strategy != null)
			{
				m_strategy.GoToFirstPage();
			}
		}
		public bool CanGoToFirstPage
		{
			get
			{
				return m_strategy != null && !m_contentListerViewModel.IsFrozen && m_strategy.CanGoToFirstPage();
			}
		}
		public ICommand GoToLastPageCommand
		{
			get
			{
				return OrganizerCommands.GoToLastPageCommand;
			}
		}
		private void GoToLastPage_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			GoToLastPage();
			e.Handled = true;
		}
		private void GoToLastPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanGoToLastPage;
		}
		public void GoToLastPage()
		{
			if (m_strategy != null)
			{
				m_strategy.GoToLastPage();
			}
		}
		public bool CanGoToLastPage
		{
			get
			{
				return m_strategy != null && !m_contentListerViewModel.IsFrozen && m_strategy.CanGoToLastPage();
			}
		}
		public ICommand ChangeItemPerPageCommand
		{
			get
			{
				return OrganizerCommands.ChangeItemPerPageCommand;
			}
		}
		private void ChangeItemPerPage_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter is long)
			{
				ChangeItemPerPage((long)e.Parameter);
			}
			else
			{
				// A parameter that is not a long throws instead of being ignored, unlike
				// SelectPage_Execute.
				throw new ArgumentException("Invalid command parameter for ChangeItemPerPage_Execute in PagingViewModel");
			}
			e.Handled = true;
		}
		private void ChangeItemPerPage_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Parameter is long)
			{
				e.CanExecute = CanChangeItemPerPage((long)e.Parameter);
			}
		}
		public void ChangeItemPerPage(long itemPerPage)
		{
			// Goes to the strategy without calling CanChangeItemPerPage, so it also runs while the
			// lister is frozen.
			if (m_strategy != null)
			{
				m_strategy.ChangeItemPerPage(itemPerPage);
			}
		}
		public bool CanChangeItemPerPage(long itemPerPage)
		{
			return m_strategy != null && !m_contentListerViewModel.IsFrozen && m_strategy.CanChangeItemPerPage(itemPerPage);
		}
		public long[] SupportedItemPerPageList
		{
			get
			{
				// With no supplied list, a one-element list holding the current size is returned
				// so a picker always has a choice; for example, ItemPerPage 25 gives {25}.
				if (m_supportedItemPerPageList == null || m_supportedItemPerPageList.Length == 0)
				{
					return new long[] { ItemPerPage };
				}
				return m_supportedItemPerPageList;
			}
			private set
			{
				// SelectedSupportedItemPerPage is announced again as well, since a picker bound to
				// both matches its selection against the new list.
				m_supportedItemPerPageList = value;
				base.RaisePropertyChanged("SupportedItemPerPageList");
				base.RaisePropertyChanged("SelectedSupportedItemPerPage");
			}
		}
		/// <summary>
		/// Linear search; a null list never contains the value.
		/// </summary>
		private bool SupportedItemPerPageListContainsValue(long[] supportedItemPerPageList, long itemPerPage)
		{
			if (supportedItemPerPageList != null)
			{
				for (int i = 0; i < supportedItemPerPageList.Length; i++)
				{
					if (supportedItemPerPageList[i] == itemPerPage)
					{
						return true;
					}
				}
			}
			return false;
		}
		private bool HasSupportedItemPerPageList
		{
			get
			{
				return m_supportedItemPerPageList != null && m_supportedItemPerPageList.Length != 0;
			}
		}
		public void UpdateSupportedItemPerPageList(long[] supportedItemPerPageList, long selectedItemPerPage)
		{
			// Checked before anything is assigned, so a rejected call leaves the old list in
			// place; a null or empty list accepts any selected size.
			if (supportedItemPerPageList != null && supportedItemPerPageList.Length != 0 && !SupportedItemPerPageListContainsValue(supportedItemPerPageList, selectedItemPerPage))
			{
				throw new ArgumentException("Unsupported selectedItemPerPage value in PaginViewModel.UpdateSupportedItemPerPageList");
			}
			// The list is stored before the size changes, so by the time the strategy announces
			// the new ItemPerPage the list already holds it.
			SupportedItemPerPageList = supportedItemPerPageList;
			ChangeItemPerPage(selectedItemPerPage);
		}
		public long? SelectedSupportedItemPerPage
		{
			get
			{
				// Always the strategy's current size, whether or not that size is in the supported
				// list.
				return ItemPerPage;
			}
			set
			{
				// Null is ignored. A value throws when no list was supplied, even if it equals the
				// single fallback entry, and also when the supplied list lacks it. A valid value
				// is dropped without error when CanChangeItemPerPage is false, for example while
				// frozen.
				long? num = value;
				if (num.HasValue)
				{
					if (!HasSupportedItemPerPageList || !SupportedItemPerPageListContainsValue(SupportedItemPerPageList, num.Value))
					{
						throw new ArgumentException("Unsupported value set in PaginViewModel.SelectedSupportedItemPerPage");
					}
					if (CanChangeItemPerPage(num.Value))
					{
						ChangeItemPerPage(num.Value);
					}
				}
			}
		}
		public bool CanSelectSupportedItemPerPage
		{
			get
			{
				// Depends only on the frozen state, which is why NotifyChangeForNewFrozenState
				// raises it.
				return !m_contentListerViewModel.IsFrozen;
			}
		}
		public PagingMode PagingMode
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.PagingMode;
				}
				// Reported while no strategy is installed.
				return PagingMode.PAGINGMODE_REPLACE_UPON_NEWPAGE;
			}
			set
			{
				if (m_strategy != null)
				{
					if (m_strategy.PagingMode == value)
					{
						return;
					}
					// The new strategy receives only the lister and the current size, so other
					// state such as the current page is not carried over; ApplyStrategy then
					// announces the switch.
					switch (value)
					{
					case PagingMode.PAGINGMODE_ADD_UPON_NEWPAGE:
						ApplyStrategy(new AddPagingStrategy(m_contentListerViewModel, ItemPerPage));
						break;
					case PagingMode.PAGINGMODE_REPLACE_UPON_NEWPAGE:
						ApplyStrategy(new ReplacePagingStrategy(m_contentListerViewModel, ItemPerPage));
						break;
					}
				}
			}
		}
		public long ItemPerPage
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.ItemPerPage;
				}
				// -1 marks that no strategy is installed; the long getters below use the same
				// marker.
				return -1L;
			}
		}
		public long CurrentPageIndex
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.CurrentPageIndex;
				}
				return -1L;
			}
		}
		public long TotalItemCount
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.TotalItemCount;
				}
				return -1L;
			}
		}
		public long TotalPageCount
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.TotalPageCount;
				}
				return -1L;
			}
		}
		public bool IsFirstPage
		{
			get
			{
				return m_strategy != null && m_strategy.IsFirstPage;
			}
		}
		public bool IsLastPage
		{
			get
			{
				return m_strategy != null && m_strategy.IsLastPage;
			}
		}
		public long FirstItemIndex
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.FirstItemIndex;
				}
				return -1L;
			}
		}
		public long LastItemIndex
		{
			get
			{
				if (m_strategy != null)
				{
					return m_strategy.LastItemIndex;
				}
				return -1L;
			}
		}
		public long MaxLastItemIndex
		{
			get
			{
				// The last index a full page would reach, not clamped to the item count; for
				// example, FirstItemIndex 40 and ItemPerPage 20 give 59 even when only 45 items
				// exist.
				return FirstItemIndex + ItemPerPage - 1;
			}
		}
		public bool ShouldAddItems()
		{
			if (m_strategy != null)
			{
				return m_strategy.ShouldAddItems();
			}
			return false;
		}
		public void ResetPageIndexAndTotalItemCount()
		{
			if (m_strategy != null)
			{
				m_strategy.ResetPageIndexAndTotalItemCount();
			}
		}
		public void SelectPage(long pageIndex)
		{
			if (m_strategy != null)
			{
				m_strategy.SelectPage(pageIndex);
			}
		}
		public void SelectPageForItem(long itemIndex)
		{
			if (m_strategy != null)
			{
				m_strategy.SelectPageForItem(itemIndex);
			}
		}
		/// <summary>
		/// Builds the window of page indexes around the current page from this view model's own
		/// delegating properties, not through the strategy's GetPageIndexList.
		/// </summary>
		private long[] GetPageIndexList(long pagesCount)
		{
			if (pagesCount <= 0)
			{
				return new long[0];
			}
			// With a single slot only the current page is shown, and nothing when there is just
			// one page.
			if (pagesCount == 1)
			{
				if (TotalPageCount != 1)
				{
					return new long[] { CurrentPageIndex };
				}
				return new long[0];
			}
			// The window is centred when halfWindow pages fit on both sides; for example,
			// pagesCount 5 with current page 6 of 20 gives halfWindow 2 and pages 4 to 8.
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
				// Near the start the window is anchored at page 0: current page 1 of 20 with
				// pagesCount 5 gives pages 0 to 4.
				lastPage = System.Math.Min(TotalPageCount - 1, firstPage + pagesCount - 1);
			}
			else if (CurrentPageIndex + halfWindow >= TotalPageCount)
			{
				// Near the end it is anchored at the last page: current page 18 of 20 with
				// pagesCount 5 gives pages 15 to 19.
				firstPage = System.Math.Max(0L, lastPage - pagesCount + 1);
			}
			long windowSize = lastPage - firstPage + 1;
			// A one-page window is returned empty; for example, a total of 1 page gives firstPage
			// 0 and lastPage 0, so no page numbers are shown.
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
		public int PageIndexListMaxSize
		{
			get
			{
				return m_pageIndexListMaxSize;
			}
			set
			{
				// Any int is accepted, and zero or less makes PageIndexList empty. Both names are
				// raised because the list is derived from this value, and PageIndexerViewModel
				// rebuilds on either.
				m_pageIndexListMaxSize = value;
				base.RaisePropertyChanged("PageIndexListMaxSize");
				base.RaisePropertyChanged("PageIndexList");
			}
		}
		public long[] PageIndexList
		{
			get
			{
				// Computed again on every read, so each read returns a new array.
				return GetPageIndexList(PageIndexListMaxSize);
			}
		}
		public void ChangeTotalItemCount(long totalItemCount, bool goToFirstPage)
		{
			if (m_strategy != null)
			{
				m_strategy.ChangeTotalItemCount(totalItemCount);
			}
			// With goToFirstPage the page move announces itself; under the replacing strategy its
			// CurrentPageIndex change reaches Strategy_PropertyChanged. Otherwise the page-index
			// group is raised here, because a count change alone only raises the TotalItemCount
			// group.
			if (goToFirstPage)
			{
				GoToFirstPage();
			}
			else
			{
				NotifyPropertiesChangeForPageIndex();
			}
		}
		public void NotifyChangeForNewFrozenState()
		{
			// Every command and the picker flag depend on IsFrozen, so all of them are queried
			// again, ChangeItemPerPageCommand included.
			RaiseCanExecuteChanged(SelectPageCommand);
			RaiseCanExecuteChanged(DecrementPageIndexCommand);
			RaiseCanExecuteChanged(IncrementPageIndexCommand);
			RaiseCanExecuteChanged(GoToFirstPageCommand);
			RaiseCanExecuteChanged(GoToLastPageCommand);
			RaiseCanExecuteChanged(ChangeItemPerPageCommand);
			base.RaisePropertyChanged("CanSelectSupportedItemPerPage");
		}
		public long GetNextStartItemIndex()
		{
			if (m_strategy != null)
			{
				return m_strategy.GetNextStartItemIndex();
			}
			// Returns 0, not -1, when no strategy is present.
			return 0L;
		}
		public long GetNextEndItemIndex()
		{
			if (m_strategy != null)
			{
				return m_strategy.GetNextEndItemIndex();
			}
			return 0L;
		}
		/// <summary>
		/// Binds each routed command to this instance's Execute and CanExecute handlers.
		/// </summary>
		private void InitCommandBindings()
		{
			AddLocalCommandBinding(SelectPageCommand, SelectPage_Execute, SelectPage_CanExecute);
			AddLocalCommandBinding(IncrementPageIndexCommand, IncrementPageIndex_Execute, IncrementPageIndex_CanExecute);
			AddLocalCommandBinding(DecrementPageIndexCommand, DecrementPageIndex_Execute, DecrementPageIndex_CanExecute);
			AddLocalCommandBinding(GoToFirstPageCommand, GoToFirstPageCommand_Execute, GoToFirstPageCommand_CanExecute);
			AddLocalCommandBinding(GoToLastPageCommand, GoToLastPage_Execute, GoToLastPage_CanExecute);
			AddLocalCommandBinding(ChangeItemPerPageCommand, ChangeItemPerPage_Execute, ChangeItemPerPage_CanExecute);
		}
		private void Strategy_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A size change also changes TotalPageCount and the selected size, and the fallback
			// supported list when no list was supplied.
			if (Renmevik.Common.BindableObject.IsProperty((object)sender, e, "ItemPerPage"))
			{
				base.RaisePropertyChanged("ItemPerPage");
				base.RaisePropertyChanged("SelectedSupportedItemPerPage");
				base.RaisePropertyChanged("TotalPageCount");
				if (!HasSupportedItemPerPageList)
				{
					base.RaisePropertyChanged("SupportedItemPerPageList");
				}
			}
			else if (Renmevik.Common.BindableObject.IsProperty((object)sender, e, "TotalItemCount"))
			{
				// A count change moves TotalPageCount and can change whether the current page is
				// the last one.
				base.RaisePropertyChanged("TotalItemCount");
				base.RaisePropertyChanged("TotalPageCount");
				base.RaisePropertyChanged("IsLastPage");
			}
			else if (Renmevik.Common.BindableObject.IsProperty((object)sender, e, "CurrentPageIndex"))
			{
				NotifyPropertiesChangeForPageIndex();
			}
		}
		private void ContentListerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Renmevik.Common.BindableObject.IsProperty((object)sender, e, "IsFrozen"))
			{
				IsFrozen = m_contentListerViewModel.IsFrozen;
			}
		}
		private void DisplayCurrentPage()
		{
			if (m_contentListerViewModel != null)
			{
				m_contentListerViewModel.DisplayContent();
			}
		}
		/// <summary>
		/// Raised after any page move; ChangeItemPerPageCommand is not among the refreshed
		/// commands.
		/// </summary>
		private void NotifyPropertiesChangeForPageIndex()
		{
			base.RaisePropertyChanged("CurrentPageIndex");
			base.RaisePropertyChanged("IsFirstPage");
			base.RaisePropertyChanged("IsLastPage");
			base.RaisePropertyChanged("FirstItemIndex");
			base.RaisePropertyChanged("LastItemIndex");
			base.RaisePropertyChanged("PageIndexList");
			RaiseCanExecuteChanged(IncrementPageIndexCommand);
			RaiseCanExecuteChanged(DecrementPageIndexCommand);
			RaiseCanExecuteChanged(SelectPageCommand);
			RaiseCanExecuteChanged(GoToFirstPageCommand);
			RaiseCanExecuteChanged(GoToLastPageCommand);
		}
	}
}
