/*
 * Coordinates a browsing screen on top of the remote browsing base. It combines a normal filter
 * set, a filter edit set and a navigation-tree definition editor with a managing/defining editing
 * state and a large/small layout. The constructor subscribes to change events from the session,
 * the presenter context and the match lister's paging view model. It then creates and initializes
 * the sub-view-models, registers the two mode commands globally and starts in managing mode. Each
 * change of editing mode, layout or activation re-runs ActivateFilters,
 * ActivateNavigationTreeDefinitionList and the Config* helpers, which decide which sub-view-models
 * are active and how the item list is paged, laid out and sorted.
 */
using System.ComponentModel;
using System.Windows.Input;
using Resources = Renmevik.ViewModel.Organizer.Resources;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    public class BrowsingViewModel : RemoteBrowsingViewModel, IBrowsingViewModel
    {
        private IFilterNormalSetViewModel m_filterNormalSetViewModel;
        private INavigationTreeDefinitionListEditViewModel m_navigationTreeDefinitionListEditViewModel;
        private IFilterEditSetViewModel m_filterEditSetViewModel;
        private IKeywordManagerHolder m_keywordManagerHolder;
        private IBrowsingViewSettings m_browsingViewSettings;
        /// <summary>
        /// Item-per-page value picked by the user while editing in the large layout.
        /// ConfigPresenterItemPerPage puts it back the next time that state is entered.
        /// </summary>
        private long m_lastSelectedItemPerPageForEditMode;

        /// <summary>
        /// Order matters here: the sub-view-models are created and initialized before
        /// EnterManagingMode, because that call forwards to
        /// m_filterEditSetViewModel.EnterManagingMode.
        /// </summary>
        public BrowsingViewModel(IPresenterContext presenterContext, IQueryManager queryManager, IPresenterItemCounterViewModel presenterItemCounterViewModel, IOrganizerSessionViewModel organizerSessionViewModel, IBrowsingViewSettings browsingViewSettings) : base(presenterContext, queryManager, presenterItemCounterViewModel, organizerSessionViewModel)
        {
            organizerSessionViewModel.PropertyChanged += new PropertyChangedEventHandler(OnOrganizerSessionViewModel_PropertyChanged);

            ((INotifyPropertyChanged)m_presenterContext).PropertyChanged += new PropertyChangedEventHandler(m_presenterContext_PropertyChanged);

            // Starts at 60, which is also the fixed page size ConfigPresenterItemPerPage uses
            // outside large-layout editing.
            m_lastSelectedItemPerPageForEditMode = 60;
            ((INotifyPropertyChanged)m_presenterItemMatchListerViewModel.PagingViewModel).PropertyChanged += new PropertyChangedEventHandler(PagingViewModel_PropertyChanged);

            // These three sub-view-models are created here and only initialized after the
            // presenter context is read, at the Init calls below.
            m_filterNormalSetViewModel = new FilterNormalSetViewModel();
            m_navigationTreeDefinitionListEditViewModel = new NavigationTreeDefinitionListEditViewModel();
            m_filterEditSetViewModel = new FilterEditSetViewModel();

            InitCommandBindings();

            m_browsingViewSettings = browsingViewSettings;

            m_keywordManagerHolder = m_presenterContext.KeywordManagerHolder;
            m_filterNormalSetViewModel.Init(m_presenterContext, m_presenterContext.LibraryDataRetrieverFactory);
            m_navigationTreeDefinitionListEditViewModel.Init(m_presenterContext);
            m_filterEditSetViewModel.Init(FilterEditSetEnum.Presenter, m_presenterContext, m_keywordManagerHolder, m_presenterContext.PresenterItemRetrieverFactory, m_presenterContext.DataUpdaterFactory);

            // Managing is the initial editing sub-mode. The setter makes IsInDefiningMode false
            // and raises the notifications that update command availability.
            EnterManagingMode();
        }
        
        #region Managing / Defining mode commands

        public ICommand EnterManagingModeCommand
        {
            get { return PresenterCommands.EnterManagingModeCommand; }
        }

        void EnterManagingMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EnterManagingMode();
            // Marking the routed command handled stops it from routing any further.
            e.Handled = true;
        }

        void EnterManagingMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Availability comes from CanEnterManagingModeCommand, which is re-queried whenever
            // the mode setters or the editing transitions raise CanExecuteChanged.
            e.CanExecute = CanEnterManagingModeCommand;
        }

        public ICommand EnterDefiningModeCommand
        {
            get { return PresenterCommands.EnterDefiningModeCommand; }
        }

        void EnterDefiningMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EnterDefiningMode();
            e.Handled = true;
        }

        void EnterDefiningMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanEnterDefiningModeCommand;
        }

        #endregion

        #region properties

        public IFilterNormalSetViewModel FilterNormalSetViewModel
        {
            get { return m_filterNormalSetViewModel; }
        }

        public INavigationTreeDefinitionListEditViewModel NavigationTreeDefinitionListEditViewModel
        {
            get { return m_navigationTreeDefinitionListEditViewModel; }
        }

        public IFilterEditSetViewModel FilterEditSetViewModel
        {
            get { return m_filterEditSetViewModel; }
        }

        public IKeywordManagerHolder KeywordManagerHolder
        {
            get { return m_keywordManagerHolder; }
        }

        public Renmevik.Library.Base.FilterContext FilterContext
        {
            // Yields null when no presenter context is present, instead of following the search
            // context.
            get { return m_presenterContext == null ? null : m_presenterContext.SearchContext.FilterContext; }
        }

        public Renmevik.Library.Base.NavigationContext NavigationContext
        {
            get { return m_presenterContext == null ? null : m_presenterContext.SearchContext.NavigationContext; }
        }

        private bool m_isInManagingMode = false;
        /// <summary>
        /// True only while editing and not already managing. For example, editing in defining mode
        /// gives true, and editing in managing mode gives false.
        /// </summary>
        public bool CanEnterManagingModeCommand
        {
            get { return IsInEditingMode && !m_isInManagingMode; }
        }

        private bool m_isInDefiningMode = false;
        /// <summary>
        /// Also needs the session's CanDefineKeywordInPool.
        /// OnOrganizerSessionViewModel_PropertyChanged re-queries the command when that flag
        /// changes.
        /// </summary>
        public bool CanEnterDefiningModeCommand
        {
            get { return IsInEditingMode && !m_isInDefiningMode && OrganizerSessionViewModel.CanDefineKeywordInPool; }
        }

        public void Init(OrganizerInitParams organizerInitParams)
        {
        }

        public override void Refresh()
        {
            base.Refresh();
            // The normal filter set is refreshed after the base list refresh.
            m_filterNormalSetViewModel.Refresh();
        }

        public override bool CanRefresh
        {
            // Refreshing is allowed only when both the base and the normal filter set allow it.
            get { return base.CanRefresh && m_filterNormalSetViewModel.CanRefresh; }
        }

        public bool HasFilter
        {
            get { return m_presenterContext != null && m_presenterContext.SearchContext.FilterContext.HasFilter; }
        }

        public bool ShowNavigationTreeDefinitionListEdit
        {
            // All three inputs raise this property's change notification when they change: the
            // layout setter, the mode setters and the editing transitions.
            get { return IsOrganizerModuleLayoutLarge && IsInEditingMode && m_isInDefiningMode; }
        }
            
        /// <summary>
        /// Beyond the base behavior, this switches an editable lister into editing, first putting
        /// the list back into match mode when it is not already there. It then recomputes
        /// sub-view-model activation and paging for the editing state.
        /// </summary>
        public override void EnterEditingMode()
        {
            base.EnterEditingMode();

            if(PresenterItemListerViewModel is IEditableViewModel)
            {
                if (!IsPresenterItemListModeMatch)
                {
                    // The document-target flag is reset and the list mode is reconfigured before
                    // the segment lister reset. The overridden ConfigPresenterItemListModeEnum
                    // also re-applies the list layout.
                    m_presenterContext.ResetDocumentIsTarget(true);
                    ConfigPresenterItemListModeEnum();
                    m_presenterItemSegmentListerViewModel.Reset();
                }

                ((IEditableViewModel)this.PresenterItemListerViewModel).EnterEditingMode();    
            }
            
            // These run after the mode switch so that they see the editing state. In the large
            // layout this turns the edit filters on and the normal filters off.
            ActivateFilters();
            ActivateNavigationTreeDefinitionList();
            ConfigPresenterItemPerPage();

            RaisePropertyChanged("ShowNavigationTreeDefinitionListEdit");
            RaiseCanExecuteChanged(PresenterCommands.EnterManagingModeCommand);
            RaiseCanExecuteChanged(PresenterCommands.EnterDefiningModeCommand);
        }

        /// <summary>
        /// The editing flag is cleared first so that the activation and paging steps below see the
        /// non-editing state. The normal filters come back if the view is activated, the edit
        /// filters turn off, and the page size returns to 60. Because the flag is already false,
        /// PagingViewModel_PropertyChanged does not store that 60 as the remembered edit-mode value
        /// if the paging view model reports it.
        /// </summary>
        public override void LeaveEditingMode()
        {
            IsInEditingMode = false;

            if (this.PresenterItemListerViewModel is IEditableViewModel)
            {
                ((IEditableViewModel)this.PresenterItemListerViewModel).LeaveEditingMode();
            }
            
            ActivateFilters();
            ActivateNavigationTreeDefinitionList();
            ConfigPresenterItemPerPage();

            RaisePropertyChanged("ShowNavigationTreeDefinitionListEdit");
            RaiseCanExecuteChanged(PresenterCommands.EnterManagingModeCommand);
            RaiseCanExecuteChanged(PresenterCommands.EnterDefiningModeCommand);
        }

        public bool IsInManagingMode
        {
            get { return m_isInManagingMode; }
            // Keeps the two mode flags as complements. Setting managing to true sets defining to
            // false, and the reverse.
            private set
            {
                m_isInManagingMode = value;
                m_isInDefiningMode = !m_isInManagingMode;
                RaisePropertyChanged("IsInManagingMode");
                RaisePropertyChanged("IsInDefiningMode");
                RaisePropertyChanged("ShowNavigationTreeDefinitionListEdit");
                RaiseCanExecuteChanged(PresenterCommands.EnterManagingModeCommand);
                RaiseCanExecuteChanged(PresenterCommands.EnterDefiningModeCommand);
            }
        }

        public bool IsInDefiningMode
        {
            get { return m_isInDefiningMode; }
            // Mirror of the IsInManagingMode setter: it sets defining and derives managing as its
            // complement.
            private set
            {
                m_isInDefiningMode = value;
                m_isInManagingMode = !m_isInDefiningMode;
                RaisePropertyChanged("IsInManagingMode");
                RaisePropertyChanged("IsInDefiningMode");
                RaisePropertyChanged("ShowNavigationTreeDefinitionListEdit");
                RaiseCanExecuteChanged(PresenterCommands.EnterManagingModeCommand);
                RaiseCanExecuteChanged(PresenterCommands.EnterDefiningModeCommand);
            }
        }

        #endregion

        private OrganizerModuleLayoutEnum m_organizerModuleLayoutEnum;
        public void Init()
        {
            m_organizerModuleLayoutEnum = OrganizerModuleLayoutEnum.Large; //Init with Largest to prevent flickering in the view
            // Pushes the starting layout through the same path as a user layout change, so paging,
            // list layout, page index size and sorting layout all get set.
            DisplayOrganizerModuleLayout(OrganizerModuleLayout);
        }

        public void EnterManagingMode()
        {
            // The flag is set before the activation call so that it sees IsInDefiningMode as false
            // and deactivates the definition editor.
            IsInManagingMode = true;
            ActivateNavigationTreeDefinitionList();
            m_filterEditSetViewModel.EnterManagingMode();
        }

        public void EnterDefiningMode()
        {
            // Setting the flag first makes ActivateNavigationTreeDefinitionList turn the
            // definition editor on, provided the layout is large and editing is on.
            IsInDefiningMode = true;
            ActivateNavigationTreeDefinitionList();
            m_filterEditSetViewModel.EnterDefiningMode();
        }

        public virtual OrganizerModuleLayoutEnum OrganizerModuleLayout
        {
            get
            {
                return m_organizerModuleLayoutEnum;
            }
            protected set
            {
                // Raising notifications for the derived flags lets bindings on
                // IsOrganizerModuleLayoutLarge/Small and ShowNavigationTreeDefinitionListEdit
                // update together with the layout.
                m_organizerModuleLayoutEnum = value;
                RaisePropertyChanged("OrganizerModuleLayout");
                RaisePropertyChanged("IsOrganizerModuleLayoutLarge");
                RaisePropertyChanged("IsOrganizerModuleLayoutSmall");
                RaisePropertyChanged("ShowNavigationTreeDefinitionListEdit");
            }
        }

        public bool IsOrganizerModuleLayoutLarge
        {
            get { return m_organizerModuleLayoutEnum == OrganizerModuleLayoutEnum.Large; }
        }

        public bool IsOrganizerModuleLayoutSmall
        {
            get { return m_organizerModuleLayoutEnum == OrganizerModuleLayoutEnum.Small; }
        }

        public virtual void DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout)
        {
            // The layout is stored first because every Config* helper called next reads it.
            OrganizerModuleLayout = organizerModuleLayout;
            UpdatePresenterItemListLayout();

            // Activation of the sub-view-models is skipped when there is no presenter context.
            if (m_presenterContext != null)
            {
                ActivateFilters();
                ActivateNavigationTreeDefinitionList();
            }
        }

        public bool CanDisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout)
        {
            // True only when the requested layout differs from the current one.
            return m_organizerModuleLayoutEnum == organizerModuleLayout? false : true;
        }

        private void UpdatePresenterItemListLayout()
        {
            // Page size, content layout, page index count and sorting layout are all derived from
            // the current layout and editing state.
            ConfigPresenterItemPerPage();
            ConfigPresenterItemListLayout();
            ConfigPageIndexListMaxSize();
            ConfigSortingListLayout();
        }

        protected override void ConfigPresenterItemListModeEnum()
        {
            base.ConfigPresenterItemListModeEnum();
            // After any list-mode change, the layout-dependent list settings are applied again.
            UpdatePresenterItemListLayout();
        }

        public override void Activate(bool isActive)
        {
            base.Activate(isActive);
            ActivateFilters();
            ActivateNavigationTreeDefinitionList();
        }

        /// <summary>
        /// In the large layout, the normal filters are active only when the view is activated and
        /// not editing, and the edit filters are active whenever editing. The small layout turns
        /// both off.
        /// </summary>
        private void ActivateFilters()
        {
            if (IsOrganizerModuleLayoutLarge)
            {
                FilterNormalSetViewModel.Activate(IsActivated && !IsInEditingMode);
                FilterEditSetViewModel.Activate(IsInEditingMode);
            }
            else
            {
                FilterNormalSetViewModel.Activate(false);
                FilterEditSetViewModel.Activate(false);
            }
        }

        private void ActivateNavigationTreeDefinitionList()
        {
            if (IsOrganizerModuleLayoutLarge)
            {
                // The definition editor shows only in the large layout while editing in defining
                // mode, which matches ShowNavigationTreeDefinitionListEdit.
                NavigationTreeDefinitionListEditViewModel.Activate(IsInEditingMode && IsInDefiningMode);
            }
            else
            {
                NavigationTreeDefinitionListEditViewModel.Activate(false);
            }
        }

        private void ConfigPresenterItemPerPage()
        {
            if (PresenterItemListerViewModel.PagingViewModel != null)
            {
                // Large layout while editing uses the remembered size, for example 60 at first or
                // whatever the user picked later. Every other case uses 60. The edit-mode list of
                // supported sizes is passed only in the large editing state, and null otherwise.
                long itemPerPage = IsOrganizerModuleLayoutLarge ? (IsInEditingMode ? m_lastSelectedItemPerPageForEditMode : 60) : 60;
                long[] supportedItemPerPageList = IsInEditingMode && IsOrganizerModuleLayoutLarge ? SUPPORTED_ITEMPERPAGE_LIST_FOR_EDITINGMODE : null;
                PresenterItemListerViewModel.PagingViewModel.UpdateSupportedItemPerPageList(supportedItemPerPageList, itemPerPage);
            }
        }

        private void ConfigPageIndexListMaxSize()
        {
            if (PresenterItemListerViewModel.PagingViewModel != null)
            {
                // The small layout shows at most 3 page indexes and the large layout shows 7. The
                // value is written only when it differs from the current one.
                int pageIndexListMaxSize = OrganizerModuleLayout == OrganizerModuleLayoutEnum.Small ? 3 : 7;
                if(PresenterItemListerViewModel.PagingViewModel.PageIndexListMaxSize != pageIndexListMaxSize)
                {
                    PresenterItemListerViewModel.PagingViewModel.PageIndexListMaxSize = pageIndexListMaxSize;
                }
            }
        }

        private void ConfigSortingListLayout()
        {
            if (PresenterItemListerViewModel.SortingViewModel != null)
            {
                SortingListLayoutEnum sortingListLayoutEnum = OrganizerModuleLayout == OrganizerModuleLayoutEnum.Small ? SortingListLayoutEnum.Vertical : SortingListLayoutEnum.Horizontal;
                // Requires the sorting view model to be a RemoteSortingViewModel, since the cast
                // throws otherwise. Its CanDisplaySortingListLayout skips a layout it already
                // shows.
                if (((RemoteSortingViewModel)PresenterItemListerViewModel.SortingViewModel).CanDisplaySortingListLayout(sortingListLayoutEnum))
                {
                    ((RemoteSortingViewModel)PresenterItemListerViewModel.SortingViewModel).DisplaySortingListLayout(sortingListLayoutEnum);
                }
            }
        }

        private void ConfigPresenterItemListLayout()
        {
            // The small layout shows a mini list and the large layout shows blocks. The change is
            // applied only when the lister reports that it can display it.
            ContentListLayoutEnum contentLayout = OrganizerModuleLayout == OrganizerModuleLayoutEnum.Small ? ContentListLayoutEnum.MiniList : ContentListLayoutEnum.Block;
            if (PresenterItemListerViewModel.CanDisplayContentListLayout(contentLayout))
            {
                PresenterItemListerViewModel.DisplayContentListLayout(contentLayout);
            }
        }

        private void OnOrganizerSessionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only matters while editing, because CanEnterDefiningModeCommand is false outside
            // editing whatever the flag is.
            if (IsInEditingMode && BindableObject.IsProperty(sender, e, "CanDefineKeywordInPool"))
            {
                RaiseCanExecuteChanged(this.EnterDefiningModeCommand);
            }
        }
        
        private void InitCommandBindings()
        {
            // Both commands are registered as global bindings, so they can be invoked from outside
            // this view's local scope.
            AddGlobalCommandBinding(this.EnterManagingModeCommand, EnterManagingMode_Execute, EnterManagingMode_CanExecute);
            AddGlobalCommandBinding(this.EnterDefiningModeCommand, EnterDefiningMode_Execute, EnterDefiningMode_CanExecute);
        }

        private void PagingViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, "ItemPerPage"))
            {
                // Only changes made while editing in the large layout are remembered. Page-size
                // changes in any other state leave the stored edit-mode value as it is.
                if (IsInEditingMode && IsOrganizerModuleLayoutLarge)
                {
                    m_lastSelectedItemPerPageForEditMode = PresenterItemListerViewModel.PagingViewModel.ItemPerPage;
                }
            }
        }

        private void m_presenterContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsActivated && BindableObject.IsProperty(sender, e, "DocumentIsTarget"))
            {
                //Force the Refresh of the activated list to show only items in the targeted document
                m_presenterItemMatchListerViewModel.Activate(false);
                // Both the match lister and the segment lister are deactivated.
                m_presenterItemSegmentListerViewModel.Activate(false);
            }
        }
    }
}
