using System;
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Browsing of a presenter context's content in one of two list modes: the matches (when the
    /// documents are the target of the search) or the segments. Both listers share the query
    /// manager's sorting and the item counter; the one that fits the list mode is the current
    /// PresenterItemListerViewModel, and only it is activated with this view model.
    /// </summary>
    public class RemoteBrowsingViewModel : BrowsingViewModelBase, IRemoteBrowsingViewModel
    {
        #region Fields

        /// <summary>
        /// Page sizes offered while editing in the large layout.
        /// </summary>
        protected static readonly long[] SUPPORTED_ITEMPERPAGE_LIST_FOR_EDITINGMODE = new long[] { 30, 60, 120 };

        private const int PRESENTERITEM_PER_PAGE = 60;

        protected PresenterItemMatchListerViewModel m_presenterItemMatchListerViewModel;
        protected PresenterItemSegmentListerViewModel m_presenterItemSegmentListerViewModel;

        private IPresenterItemCounterViewModel m_presenterItemCounterViewModel;
        private IOrganizerSessionViewModel m_organizerSessionViewModel;
        private bool m_isActivated;
        private bool m_searchInContext;

        #endregion

        #region Constructors

        public RemoteBrowsingViewModel(IPresenterContext presenterContext, IQueryManager queryManager, IPresenterItemCounterViewModel presenterItemCounterViewModel, IOrganizerSessionViewModel organizerSessionViewModel)
            : base(presenterContext, queryManager)
        {
            m_presenterItemCounterViewModel = Guard.ArgumentNull("presenterItemCounterViewModel", presenterItemCounterViewModel);
            m_organizerSessionViewModel = Guard.ArgumentNull("organizerSessionViewModel", organizerSessionViewModel);

            m_presenterItemMatchListerViewModel = new PresenterItemMatchListerViewModel(m_presenterItemCounterViewModel, m_organizerSessionViewModel);
            InitLister(m_presenterItemMatchListerViewModel);

            m_presenterItemSegmentListerViewModel = new PresenterItemSegmentListerViewModel(m_presenterItemCounterViewModel);
            InitLister(m_presenterItemSegmentListerViewModel);

            // Set directly rather than through the overridable ConfigPresenterItemListModeEnum,
            // whose overrides read fields that their constructors have not set yet.
            PresenterItemListerViewModel = ListerForTarget;
        }

        #endregion

        #region IRemoteBrowsingViewModel

        public IPresenterItemCounterViewModel PresenterItemCounterViewModel
        {
            get { return m_presenterItemCounterViewModel; }
        }

        public IOrganizerSessionViewModel OrganizerSessionViewModel
        {
            get { return m_organizerSessionViewModel; }
        }

        /// <summary>
        /// Whether a search keeps to the current navigation; passed on to both listers.
        /// </summary>
        public bool SearchInContext
        {
            get { return m_searchInContext; }
            set
            {
                m_searchInContext = value;
                m_presenterItemMatchListerViewModel.SearchInContext = value;
                m_presenterItemSegmentListerViewModel.SearchInContext = value;
                RaisePropertyChanged("SearchInContext");
            }
        }

        public bool IsActivated
        {
            get { return m_isActivated; }
        }

        /// <summary>
        /// Activates (or deactivates) the lister of the current list mode; the other one is always
        /// deactivated.
        /// </summary>
        public virtual void Activate(bool isActive)
        {
            m_isActivated = isActive;

            if (!IsPresenterItemListModeMatch)
            {
                ConfigPresenterItemListModeEnum();
            }

            PresenterItemListerViewModel.Activate(isActive);
            RaisePropertyChanged("IsActivated");
        }

        #endregion

        #region List mode

        /// <summary>
        /// True when the current lister is the one the presenter context's target asks for: the
        /// match lister for documents, the segment lister otherwise.
        /// </summary>
        public bool IsPresenterItemListModeMatch
        {
            get { return PresenterItemListerViewModel == ListerForTarget; }
        }

        /// <summary>
        /// Makes the lister that fits the presenter context's target the current one, and
        /// deactivates the other.
        /// </summary>
        protected virtual void ConfigPresenterItemListModeEnum()
        {
            IPresenterItemListerViewModel lister = ListerForTarget;
            IPresenterItemListerViewModel other = lister == m_presenterItemMatchListerViewModel
                ? (IPresenterItemListerViewModel)m_presenterItemSegmentListerViewModel
                : m_presenterItemMatchListerViewModel;

            if (other.IsActivated)
            {
                other.Activate(false);
            }

            PresenterItemListerViewModel = lister;
        }

        #endregion

        #region Private

        private IPresenterItemListerViewModel ListerForTarget
        {
            get
            {
                return m_presenterContext.DocumentIsTarget
                    ? (IPresenterItemListerViewModel)m_presenterItemMatchListerViewModel
                    : m_presenterItemSegmentListerViewModel;
            }
        }

        /// <summary>
        /// Paging and sorting are set before the context, which binds the sorting to the context's
        /// search and applies the lister's strategy.
        /// </summary>
        private void InitLister(PresenterItemListerViewModel lister)
        {
            lister.PagingViewModel = new PagingViewModel(lister, PRESENTERITEM_PER_PAGE);
            lister.SortingViewModel = new RemoteSortingViewModel(m_queryManager, lister);
            lister.InitPresenterContext(m_presenterContext);
        }

        #endregion
    }
}
