/*
 * Turns a wrapped paging view model into a flat list of clickable page entries: an optional
 * previous entry, one entry per page index in the wrapped model's window, and an optional next
 * entry. Each entry carries the command and parameter to invoke on the wrapped model. The list is
 * rebuilt when a model is assigned and whenever that model reports a change to its page list or
 * its maximum list size. The first and last entries are then flagged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
namespace Renmevik.ViewModel.Session
{
	public class PageIndexerViewModel : Renmevik.ViewModel.ViewModelBase, Renmevik.ViewModel.Session.IPageIndexerViewModel
	{
		private IPagingViewModel m_pagingViewModel;
		public IPagingViewModel WrappedPagingViewModel
		{
			get
			{
				return m_pagingViewModel;
			}
			set
			{
				// The old model is unsubscribed before it is replaced, so it no longer triggers
				// rebuilds; assigning null leaves the current entries in place.
				if (m_pagingViewModel != null)
				{
					m_pagingViewModel.PropertyChanged -= PagingViewModel_PropertyChanged;
				}
				m_pagingViewModel = value;
				if (m_pagingViewModel != null)
				{
					BuildPageIndexList();
					m_pagingViewModel.PropertyChanged += PagingViewModel_PropertyChanged;
				}
			}
		}
		public ObservableCollection<PageIndex> PageIndexList
		{
			get
			{
				return m_pageIndexList;
			}
		}
		private void PagingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Renmevik.Common.BindableObject.IsProperty((object)sender, e, "PageIndexList") || Renmevik.Common.BindableObject.IsProperty((object)sender, e, "PageIndexListMaxSize"))
			{
				BuildPageIndexList();
			}
		}
		private void BuildPageIndexList()
		{
			// The same collection is cleared and refilled rather than replaced, so views bound to
			// PageIndexList stay attached.
			m_pageIndexList.Clear();
			if (!m_pagingViewModel.IsFirstPage)
			{
				PageIndex pageIndex = new PageIndex();
				pageIndex.Label = Resources.SessionCommonViewModelStrings.IDS_PREVIOUS_PAGE;
				pageIndex.SelectPageCommand = m_pagingViewModel.DecrementPageIndexCommand;
				m_pageIndexList.Add(pageIndex);
			}
			foreach (long num in m_pagingViewModel.PageIndexList)
			{
				PageIndex pageIndex = new PageIndex();
				// Page indexes are zero-based but shown one-based, so index 0 is labelled 1.
				pageIndex.Label = (num + 1).ToString();
				pageIndex.SelectPageCommand = m_pagingViewModel.SelectPageCommand;
				pageIndex.SelectPageCommandParameter = num;
				m_pageIndexList.Add(pageIndex);
			}
			if (!m_pagingViewModel.IsLastPage)
			{
				PageIndex pageIndex = new PageIndex();
				pageIndex.Label = Resources.SessionCommonViewModelStrings.IDS_NEXT_PAGE;
				pageIndex.SelectPageCommand = m_pagingViewModel.IncrementPageIndexCommand;
				m_pageIndexList.Add(pageIndex);
			}
			if (m_pageIndexList.Count != 0)
			{
				m_pageIndexList[0].IsFirst = true;
				m_pageIndexList[m_pageIndexList.Count - 1].IsLast = true;
			}
		}
		private ObservableCollection<PageIndex> m_pageIndexList = new ObservableCollection<PageIndex>();
		public PageIndexerViewModel()
		{
		}
	}
}
