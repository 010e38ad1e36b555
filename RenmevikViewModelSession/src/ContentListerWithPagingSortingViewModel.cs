/*
 * Three abstract listers extend the base lister with a sorting view model, a paging view model, or
 * both, each assigned through a property. When the frozen state flips, each forwards the notice to
 * its attached helpers. The sorting helper receives it only if it implements
 * ISortingViewModelExtended. The paging variants subscribe to the pager's PropertyChanged and move
 * the handler when the property is reassigned, so a TotalPageCount change re-raises ShowPaging,
 * which is true only for more than one page.
 */
using System.ComponentModel;
using Renmevik.Common;

namespace Renmevik.ViewModel.Session
{
	public abstract class ContentListerWithSortingViewModel : ContentListerViewModel, IContentListerWithSortingViewModel
	{
		#region Overrides

		protected ContentListerWithSortingViewModel(long itemPerPage)
		{	
		}

		#endregion

        #region Implementation


        /// <summary>
        /// A plain ISortingViewModel, or none at all, is skipped without error.
        /// </summary>
        protected override void NotifyChangeForNewFrozenState()
        {
            ISortingViewModelExtended sortingViewModelExtended = m_sortingViewModel as ISortingViewModelExtended;
            if (sortingViewModelExtended != null)
            {
                sortingViewModelExtended.NotifyChangeForNewFrozenState();
            }
        }

        #endregion

		#region IContentListerWithSortingViewModel implementation

		/// <summary>
		/// Assigning raises no property change and attaches no handler.
		/// </summary>
		public ISortingViewModel SortingViewModel
		{
			get { return m_sortingViewModel; }
			set { m_sortingViewModel = value; }
		}

		public virtual bool ShowSorting { get { return true; } }
        #endregion
		#region Members

		private ISortingViewModel m_sortingViewModel;

		#endregion
	}

	public abstract class ContentListerWithPagingViewModel : ContentListerViewModel, IContentListerWithPagingViewModel
	{
		#region Overrides

		protected ContentListerWithPagingViewModel()
		{	
			
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Only TotalPageCount matters, since ShowPaging depends on it alone.
		/// </summary>
		private void OnPagingViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "TotalPageCount"))
			{
				RaisePropertyChanged("ShowPaging");
			}
		}

        protected override void NotifyChangeForNewFrozenState()
        {
            if (PagingViewModel != null)
            {
                PagingViewModel.NotifyChangeForNewFrozenState();
            }
        }

		#endregion

		#region IContentListerWithPagingViewModel implementation

		public IPagingViewModel PagingViewModel
		{
			get { return m_pagingViewModel; }
			set
			{
				// Detaching from the old pager first stops a replaced instance from raising
				// ShowPaging here. Reassigning the same instance still leaves exactly one handler.
				if (m_pagingViewModel != null)
				{
					m_pagingViewModel.PropertyChanged -= OnPagingViewModelPropertyChanged;
				}
				m_pagingViewModel = value;
				if (m_pagingViewModel != null)
				{
					m_pagingViewModel.PropertyChanged += OnPagingViewModelPropertyChanged;
				}
			}
		}

		/// <summary>
		/// False with no pager. For example, TotalPageCount 1 hides paging and 2 shows it.
		/// </summary>
		public virtual bool ShowPaging
		{
			get
			{
				if (PagingViewModel == null)
				{
					return false;
				}
				return (PagingViewModel.TotalPageCount > 1);
			}
		}

		/// <summary>
		/// Clears the cache, then asks the pager to select the same index again, keeping the
		/// position. Does nothing without a pager.
		/// </summary>
		public virtual void RefreshCurrentPage()
		{
			if (PagingViewModel != null)
			{
				ClearDataRetrieverCache();
				PagingViewModel.SelectPage(PagingViewModel.CurrentPageIndex);
			}
		}

		#endregion

		#region Members
		
		private IPagingViewModel m_pagingViewModel;

		#endregion
	}

	public abstract class ContentListerWithPagingAndSortingViewModel : ContentListerViewModel, IContentListerWithPagingViewModel, IContentListerWithSortingViewModel
	{
		#region Overrides

		protected ContentListerWithPagingAndSortingViewModel()
		{

		}

		#endregion

		#region Implementation

		/// <summary>
		/// Also raises ShowSortingOrPaging because it depends on ShowPaging. It is virtual so
		/// subclasses can react to more pager properties.
		/// </summary>
		protected virtual void PagingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "TotalPageCount"))
			{
				RaisePropertyChanged("ShowPaging");
                RaisePropertyChanged("ShowSortingOrPaging");
			}
		}

        /// <summary>
        /// Notifies the sorting side first, and only if it is extended, then the pager.
        /// </summary>
        protected override void NotifyChangeForNewFrozenState()
        {
            ISortingViewModelExtended sortingViewModelExtended = m_sortingViewModel as ISortingViewModelExtended;
            if (sortingViewModelExtended != null)
            {
                sortingViewModelExtended.NotifyChangeForNewFrozenState();
            }
            m_pagingViewModel.NotifyChangeForNewFrozenState();
        }

		#endregion

		#region IContentListerWithPagingViewModel and IContentListerWithSortingViewModel implementation

		public IPagingViewModel PagingViewModel
		{
			get { return m_pagingViewModel; }
			set
			{
				if (m_pagingViewModel != null)
				{
					m_pagingViewModel.PropertyChanged -= PagingViewModel_PropertyChanged;
				}
				m_pagingViewModel = value;
				if (m_pagingViewModel != null)
				{
					m_pagingViewModel.PropertyChanged += PagingViewModel_PropertyChanged;
				}
			}
		}

		public virtual void RefreshCurrentPage()
		{
			if (PagingViewModel != null)
			{
				ClearDataRetrieverCache();
				PagingViewModel.SelectPage(PagingViewModel.CurrentPageIndex);
			}
		}

		public ISortingViewModel SortingViewModel
		{
			get { return m_sortingViewModel; }
			set { m_sortingViewModel = value; }
		}

        public virtual bool ShowSorting { get { return true; } }

		public virtual bool ShowPaging
		{
			get
			{
				return (m_pagingViewModel.TotalPageCount > 1);
			}
		}

        /// <summary>
        /// Because the base ShowSorting always returns true, this is true whatever the page count
        /// unless a subclass overrides ShowSorting.
        /// </summary>
        public virtual bool ShowSortingOrPaging
        {
            get
            {
                return (ShowSorting || ShowPaging);
            }
        }

		#endregion

		#region Members

		private IPagingViewModel m_pagingViewModel;
		private ISortingViewModel m_sortingViewModel;

		#endregion
	}
}
