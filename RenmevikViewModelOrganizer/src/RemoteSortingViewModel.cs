/*
 * Sorting view model for one content lister. It offers the sort options that fit the lister's
 * type, forwards sort requests to the query manager, and reports the current sort from a search
 * context given after construction. SortingContext stays null until InitSortingContext supplies
 * that context and subscribes to it. After that, each SortingContext change refreshes the lister
 * and raises the sort-related notifications. Sorting is blocked while the lister is frozen, and
 * the owner calls NotifyChangeForNewFrozenState to re-query that. A separate horizontal/vertical
 * flag records how the sort list is laid out.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public class RemoteSortingViewModel : ViewModelBase, ISortingViewModelExtended
    {
        private SortingListLayoutEnum m_sortingListLayout;
        private IContentListerViewModel m_contentListerViewModel;
        private SearchContext m_searchContext;
        private SortingContextFactory m_sortingContextFactory;
        private IQueryManager m_queryManager;
        
        /// <summary>
        /// The layout starts horizontal. Only the query manager is checked for null here.
        /// </summary>
        public RemoteSortingViewModel(IQueryManager queryManager, IContentListerViewModel contentListerViewModel)
        {
            m_sortingListLayout = SortingListLayoutEnum.Horizontal;
            m_contentListerViewModel = contentListerViewModel;
            m_searchContext = null;
            m_sortingContextFactory = new SortingContextFactory();
            m_queryManager = Guard.ArgumentNull("queryManager", queryManager);
            InitCommandBindings();
        }
        
        public void InitSortingContext(SearchContext searchContext)
        {
            // Both the search context and its sorting context must be present, otherwise an
            // ArgumentNullException is thrown.
            if (searchContext == null || searchContext.SortingContext == null) throw new ArgumentNullException("Cannot InitSortingContext with null in SortingViewModel");

            m_searchContext = searchContext;
            RegisterSearchContextPropertyChange();
        }

        #region Sort command

        public ICommand SortCommand
        {
            get { return OrganizerCommands.SortCommand; }
        }

        void Sort_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter is read with as, so a parameter that is not a SortingContext becomes
            // null and Sort throws.
            SortingContext sortingContext = e.Parameter as SortingContext;
            Sort(sortingContext);
            e.Handled = true;
        }

        void Sort_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SortingContext sortingContext = e.Parameter as SortingContext;
            e.CanExecute = CanSort(sortingContext);
        }

        #endregion

        #region From Supporting Interface

        public void Sort(SortingContext sortingContext)
        {
            // This only asks the query manager to sort. The displayed sort updates later, when the
            // search context raises a SortingContext change.
            if (sortingContext == null) throw new ArgumentNullException("Cannot Sort with null SortingContext in SortingViewModel");
            
            m_queryManager.Sort(sortingContext);
        }

        public bool CanSort(SortingContext sortingContext)
        {
            // A frozen lister blocks sorting before the query manager is asked.
            if (m_contentListerViewModel.IsFrozen) return false;

            return m_queryManager.CanSort(sortingContext);
        }

        public SortingContext SortingContext
        {
            get { return m_searchContext == null ? null : m_searchContext.SortingContext; }
        }

        public ReadOnlyObservableCollection<SortingContext> SupportedSortingContextList
        {
            get
            {
                // The option set depends on the lister's type: match listers get the match
                // options, segment listers get the segment options, and all other listers get the
                // default options.
                SortingContext[] sortingContextList = null;
                if (m_contentListerViewModel is IPresenterItemMatchListerViewModel)
                {
                    sortingContextList = m_sortingContextFactory.MatchSortingList;
                }
                else if (m_contentListerViewModel is IPresenterItemSegmentListerViewModel)
                {
                    sortingContextList = m_sortingContextFactory.SegmentSortingList;
                }
                else
                {
                    sortingContextList = m_sortingContextFactory.DefaultSortingList;
                }

                // Each read copies the chosen array into a new collection and wraps it read-only,
                // so callers get a fresh snapshot they cannot modify.
                ObservableCollection<SortingContext> handbackSortingContextList = new ObservableCollection<SortingContext>();
                foreach (SortingContext sortingContext in sortingContextList)
                {
                    handbackSortingContextList.Add(sortingContext);
                }

                return new ReadOnlyObservableCollection<SortingContext>(handbackSortingContextList);
            }
        }

        private bool SupportedSortingContextListContains(SortingContext sortingContext)
        {
            ReadOnlyObservableCollection<SortingContext> supportedSortingContextList = this.SupportedSortingContextList;
            if (supportedSortingContextList != null)
            {
                // Linear search using Equals on each supported option.
                for (int i = 0; i < supportedSortingContextList.Count; i++)
                {
                    if (supportedSortingContextList[i].Equals(sortingContext)) return true;
                }
            }

            return false;
        }

        public SortingContext SelectedSupportedSortingContext
        {
            get { return this.SortingContext; }
            // A null value is ignored. A value outside the supported options throws
            // ArgumentException. Any other value is passed to Sort, and the getter reflects it
            // only after the search context reports the change.
            set
            {
                if (value != null)
                {
                    if (!SupportedSortingContextListContains(value))
                    {
                        throw new ArgumentException("Unsupported value set in SortingViewModel.SelectedSupportedSortingContext");
                    }
                    this.Sort(value);
                }
            }
        }

        public bool CanSelectSupportedSortingContext
        {
            get
            {
                // Selection follows the same frozen-lister rule as CanSort, without asking the
                // query manager.
                return !m_contentListerViewModel.IsFrozen;
            }
        }
        #endregion
        
        #region Extended members

        public SortingListLayoutEnum SortingListLayout
        {
            get { return m_sortingListLayout; }
            private set
            {
                // Raising notifications for the two derived flags keeps their bindings in step
                // with the layout.
                m_sortingListLayout = value;
                RaisePropertyChanged("SortingListLayout");
                RaisePropertyChanged("IsSortingListLayoutHorizontal");
                RaisePropertyChanged("IsSortingListLayoutVertical");
            }
        }

        public bool IsSortingListLayoutHorizontal
        {
            get { return m_sortingListLayout == SortingListLayoutEnum.Horizontal; }
        }

        public bool IsSortingListLayoutVertical
        {
            get { return m_sortingListLayout == SortingListLayoutEnum.Vertical; }
        }


        public void DisplaySortingListLayout(SortingListLayoutEnum sortingListLayout)
        {
            this.SortingListLayout = sortingListLayout;
        }

        public bool CanDisplaySortingListLayout(SortingListLayoutEnum sortingListLayout)
        {
            // True only when the requested layout differs from the current one.
            return m_sortingListLayout == sortingListLayout? false : true;
        }

        #endregion

        #region ISortingIndexer

        public ObservableCollection<ViewModel.Session.SortingIndex> SortingIndexList
        {
            get
            {
                // Builds a new list on every read, with one entry per supported option. Each entry
                // carries the sort command and has that option as its parameter.
                ObservableCollection<ViewModel.Session.SortingIndex> sortingIndexList = new ObservableCollection<ViewModel.Session.SortingIndex>();

                foreach (SortingContext sc in this.SupportedSortingContextList)
                {
                    ViewModel.Session.SortingIndex si = new ViewModel.Session.SortingIndex();
                    si.SortCommand = OrganizerCommands.SortCommand;
                    si.SortCommandParameter = sc;
                    sortingIndexList.Add(si);
                }

                // The first and last entries are flagged. A list with one entry has that entry
                // marked both first and last, and an empty list marks nothing.
                if (sortingIndexList.Count != 0)
                {
                    sortingIndexList[0].IsFirst = true;
                    sortingIndexList[sortingIndexList.Count - 1].IsLast = true;
                }

                return sortingIndexList;
            }
        }

        #endregion

        private void RegisterSearchContextPropertyChange()
        {
            if (m_searchContext != null)
            {
                // The handler stays attached to this search context, which this class keeps a
                // reference to.
                m_searchContext.PropertyChanged += new PropertyChangedEventHandler(SearchContext_PropertyChanged);
            }
        }

        private void SearchContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "SortingContext"))
            {
                HandleSortingChange();
            }
        }

        private void HandleSortingChange()
        {
            // The lister is refreshed before the notifications so that bindings read the newly
            // sorted content.
            if (m_contentListerViewModel != null)
            {
                m_contentListerViewModel.Refresh();
            }
            
            RaisePropertyChanged("SortingContext");
            RaisePropertyChanged("SelectedSupportedSortingContext");
            RaiseCanExecuteChanged(this.SortCommand);
        }

        /// <summary>
        /// Both the sort command and the selection flag depend on IsFrozen, so both are re-queried.
        /// </summary>
        public void NotifyChangeForNewFrozenState()
        {
            RaiseCanExecuteChanged(this.SortCommand);
            RaisePropertyChanged("CanSelectSupportedSortingContext");
        }

        private void InitCommandBindings()
        {
            // The sort command is registered as a local binding, unlike the global mode commands
            // in BrowsingViewModel.
            AddLocalCommandBinding(this.SortCommand, Sort_Execute, Sort_CanExecute);
        }
    }
}
