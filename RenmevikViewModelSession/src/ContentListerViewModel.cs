/*
 * Provides the shared base for content listers. It tracks whether the lister is active, whether
 * data is being fetched and which list layout is shown. Subclasses do the actual loading and
 * clearing. Activation starts a first load when needed, and Refresh clears the optional cache,
 * then calls Reset and DisplayContent. A routed layout command is bound in the constructor.
 * SetRetrievingData keeps the optional freeze manager and IsFrozen in step with retrieval, and
 * IsFrozen drives CanRefresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Session
{
	public enum ContentListLayoutEnum
	{
		Block,
		MiniList
	}

	/// <summary>
	/// ContentListerViewModel supplies members with these signatures without declaring this
	/// interface.
	/// </summary>
	public interface IContentListerLayoutViewModel
	{
		ICommand DisplayContentListLayoutCommand { get; }
		ContentListLayoutEnum ContentListLayout { get; }
		bool IsContentListLayoutBlock { get; }
		bool IsContentListLayoutMiniList { get; }

		void DisplayContentListLayout(ContentListLayoutEnum contentListLayout);
		bool CanDisplayContentListLayout(ContentListLayoutEnum contentListLayout);
	}

	public interface IContentListerViewModel : INotifyPropertyChanged, IRefreshableViewModel
	{
		bool IsRetrievingData { get; }
		bool IsActivated { get; }
		bool HasContentData { get; }
		int ContentCount { get; }
        bool IsFrozen { get; }

		void DisplayContent();
		void Activate(bool isActive);
		void Reset();
		void ClearContent();
	}

	public abstract class ContentListerViewModel : ViewModelBase, IContentListerViewModel
	{
		#region Overrides

		protected ContentListerViewModel()
		{
            // Both collaborators start unset, and every use below checks for null first.
            m_dataRetrieverCache = null;
            m_freezeManager = null;

			m_contentListLayout = ContentListLayoutEnum.Block;

			m_isActive = true;
			m_isRetrievingData = false;

			// Binding the command here means every derived lister handles it with no extra setup.
			InitCommandBindings();
		}
        
		#endregion

		#region Abstract members

		public abstract void DisplayContent();

		public abstract bool HasContentData { get; }

		public abstract int ContentCount { get; }

		public abstract void ClearContent();

		public abstract void Reset();

		#endregion

		#region Implementation
        
		protected virtual void ClearDataRetrieverCache()
		{
            if (m_dataRetrieverCache != null)
            {
                m_dataRetrieverCache.ClearCache();
            }
		}

		#endregion

		#region IContentListerViewModel implementation

		/// <summary>
		/// Loads lazily, only when becoming active with no data and no fetch in progress, so
		/// reactivating a loaded or still-loading lister starts no second load. Deactivating clears
		/// nothing.
		/// </summary>
		public virtual void Activate(bool isActive)
		{
			IsActivated = isActive;
			if (IsActivated && !this.HasContentData && !this.IsRetrievingData)
			{
				DisplayContent();
			}
		}

		public bool IsActivated
		{
			get { return m_isActive; }
			protected set
			{
				m_isActive = value;
				RaisePropertyChanged("IsActivated");
			}
		}

		public virtual void Refresh()
		{
			ClearDataRetrieverCache();
			Reset();
			DisplayContent();
		}

		public virtual bool CanRefresh
		{
			get { return (!IsFrozen); }
		}

		#endregion

		#region IContentListerLayoutViewModel implementation

		public virtual ContentListLayoutEnum ContentListLayout
		{
			get { return m_contentListLayout; }
			// The setter is private, so DisplayContentListLayout is the only way in. It also
			// raises both flags and ShowPaging, and rechecks the command so the option for the
			// current layout disables.
			private set
			{
				m_contentListLayout = value;

				RaisePropertyChanged("ContentListLayout");

				RaisePropertyChanged("IsContentListLayoutBlock");
				RaisePropertyChanged("IsContentListLayoutMiniList");

				RaisePropertyChanged("ShowPaging");

				RaiseCanExecuteChanged(DisplayContentListLayoutCommand);
			}
		}

		public virtual bool IsContentListLayoutBlock { get { return (m_contentListLayout == ContentListLayoutEnum.Block); } }

		public virtual bool IsContentListLayoutMiniList { get { return (m_contentListLayout == ContentListLayoutEnum.MiniList); } }

		public virtual ICommand DisplayContentListLayoutCommand { get { return OrganizerCommands.DisplayContentListLayoutCommand; } }

		/// <summary>
		/// A parameter that is not a ContentListLayoutEnum throws, and e.Handled is set only after
		/// a successful switch.
		/// </summary>
		private void DisplayContentListLayout_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter is ContentListLayoutEnum)
			{
				DisplayContentListLayout((ContentListLayoutEnum)e.Parameter);
			}
			else
			{
				throw new ArgumentException("Invalid parameter for EnterLayoutMode in ContentListerLayoutViewModel");
			}
			e.Handled = true;
		}

		/// <summary>
		/// Unlike Execute, a wrong parameter type disables the command instead of throwing.
		/// </summary>
		private void DisplayContentListLayout_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (e.Parameter is ContentListLayoutEnum)
			{
				e.CanExecute = CanDisplayContentListLayout((ContentListLayoutEnum)e.Parameter);
			}
			else
			{
				e.CanExecute = false;
			}
		}

		public virtual void DisplayContentListLayout(ContentListLayoutEnum contentListLayout)
		{
			ContentListLayout = contentListLayout;
		}

		/// <summary>
		/// For example, while in Block only MiniList can execute.
		/// </summary>
		public bool CanDisplayContentListLayout(ContentListLayoutEnum contentListLayout)
		{
			return (contentListLayout != ContentListLayout);
		}

		#endregion

        #region Retrieving data and frozen state

        /// <summary>
        /// IsFrozen mirrors IsRetrievingData, and notifications go out only when it flips. For
        /// example, two SetRetrievingData(true) calls in a row notify once.
        /// </summary>
        protected virtual void UpdateFrozenState()
        {
            if (IsFrozen != IsRetrievingData)
            {
                IsFrozen = IsRetrievingData;

                NotifyChangeForNewFrozenState();
            }
        }

        /// <summary>
        /// Marks the start or end of a fetch. The freeze manager gets Freeze or Unfreeze with the
        /// same context, so calls should pair per context. UpdateFrozenState runs last so it sees
        /// the new value.
        /// </summary>
        public void SetRetrievingData(bool isRetrievingData, FreezeContext freezeContext)
        {
            IsRetrievingData = isRetrievingData;

            if (m_freezeManager != null)
            {
                if (isRetrievingData)
                {
                    m_freezeManager.Freeze(freezeContext);
                }
                else
                {
                    m_freezeManager.Unfreeze(freezeContext);
                }
            }

            UpdateFrozenState();
        }

        /// <summary>
        /// The base version only re-announces CanRefresh, and the overrides in the derived listers
        /// shown do not call it.
        /// </summary>
        protected virtual void NotifyChangeForNewFrozenState()
        {
            RaisePropertyChanged("CanRefresh");
        }

		/// <summary>
		/// Setting this directly leaves IsFrozen untouched, while SetRetrievingData updates both.
		/// </summary>
		public bool IsRetrievingData
		{
			get { return m_isRetrievingData; }
			set
			{
				m_isRetrievingData = value;
				RaisePropertyChanged("IsRetrievingData");
			}
		}

        #endregion

		#region Command handlers

		private void InitCommandBindings()
		{
			AddLocalCommandBinding(DisplayContentListLayoutCommand, DisplayContentListLayout_Execute, DisplayContentListLayout_CanExecute);
		}

		#endregion

		#region Members

		/// <summary>
		/// Cleared by Refresh and RefreshCurrentPage when set.
		/// </summary>
		protected IDataRetrieverCache m_dataRetrieverCache;

        protected IFreezeManager m_freezeManager;

		private ContentListLayoutEnum m_contentListLayout;

		private bool m_isActive;
        private bool m_isRetrievingData;        

		#endregion
	}
}
