/*
 * Holds the modules of the remote organizer (browsing, navigation, playlists, favorites and a
 * share item) over one presenter context and switches which one is active. The constructor only
 * binds the organizer commands. Init must run before any mode, layout or content-context call,
 * because those calls use the modules that Init builds. The query manager, the item counter and
 * the organizer session view model are created once in Init and handed to several modules, so
 * filters, counts and session rights are common to all of them. Content contexts save the search,
 * the target, the collection and the start index, and LoadBrowsingContext places the location
 * before it restores them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Organizer of the web content: browsing, navigation trees, playlists and favourites over one
    /// remote presenter context, one of them shown at a time (the organizer mode), in a small or a
    /// large layout. All modules share the query manager and the item counter.
    /// </summary>
    public class RemoteOrganizerViewModel : OrganizerViewModelBase, IRemoteOrganizerViewModel
    {
        #region Fields

        /// <summary>
        /// Page size of the favorites list, passed to its PagingViewModel in Init.
        /// </summary>
        private const int FAVORITE_PER_PAGE = 60;

        /// <summary>
        /// One counter instance, passed to every module and to the share item.
        /// </summary>
        private PresenterItemCounterViewModel m_presenterItemCounterViewModel;
        private OrganizerSessionViewModel m_organizerSessionViewModel;
        /// <summary>
        /// The same instance is also stored in the base field m_browsingViewModel; this typed field
        /// is kept for the remote-only members such as SearchInContext and the lister.
        /// </summary>
        private RemoteBrowsingViewModel m_remoteBrowsingViewModel;
        private NavigationViewModel m_navigationViewModel;
        private PlaylistListViewModel m_playlistListViewModel;
        private PresenterItemMatchListerViewModel m_favoritePresenterItemMatchViewModel;
        private NavigationContextShareItem m_navigationContextShareItem;

        private OrganizerModeEnum m_organizerMode;
        /// <summary>
        /// The mode named by the init parameters; EnterInitOrganizerMode returns to it at any later
        /// time.
        /// </summary>
        private OrganizerModeEnum m_initOrganizerMode;
        private OrganizerModuleLayoutEnum m_organizerModuleLayout;
        /// <summary>
        /// Kept here so that a value set before Init reaches the browsing module when Init builds
        /// it.
        /// </summary>
        private bool m_searchInContext;

        #endregion

        #region Constructors

        /// <summary>
        /// Modules stay null until Init, which is why the EnterOrganizerMode CanExecute handler
        /// checks m_remoteBrowsingViewModel before it consults anything else.
        /// </summary>
        public RemoteOrganizerViewModel()
        {
            m_organizerModuleLayout = OrganizerModuleLayoutEnum.Large;
            InitCommandBindings();
        }

        /// <summary>
        /// Builds the modules over the presenter context and enters the mode the parameters name.
        /// </summary>
        public override void Init(OrganizerInitParams organizerInitParams)
        {
            m_presenterContext = Guard.ArgumentNull("PresenterContext", organizerInitParams.PresenterContext);
            m_initOrganizerMode = organizerInitParams.OrganizerMode;

            m_presenterItemCounterViewModel = new PresenterItemCounterViewModel();
            m_organizerSessionViewModel = new OrganizerSessionViewModel();
            m_organizerSessionViewModel.InitPresenterContext(m_presenterContext);
            // Session changes are relayed to the header properties, the leave-collection command
            // and CanEnterEditingMode by OnOrganizerSessionViewModel_PropertyChanged.
            m_organizerSessionViewModel.PropertyChanged += OnOrganizerSessionViewModel_PropertyChanged;

            // The query manager exists before every module that is given it.
            m_queryManager = new QueryManagerBase(this);
            // Search runs through the same query manager as browsing, playlists and favorite
            // sorting, so they all work on one set of filters.
            m_searchViewModel = new SearchViewModel(m_queryManager);

            m_remoteBrowsingViewModel = new RemoteBrowsingViewModel(m_presenterContext, m_queryManager, m_presenterItemCounterViewModel, m_organizerSessionViewModel);
            // Applies a SearchInContext value that was set before Init.
            m_remoteBrowsingViewModel.SearchInContext = m_searchInContext;
            // Base-class members reach the browsing module through this field.
            m_browsingViewModel = m_remoteBrowsingViewModel;

            m_navigationViewModel = new NavigationViewModel(m_presenterItemCounterViewModel, m_organizerSessionViewModel);
            m_navigationViewModel.Init(organizerInitParams);

            m_playlistListViewModel = new PlaylistListViewModel(m_queryManager, m_presenterItemCounterViewModel);
            m_playlistListViewModel.Init(organizerInitParams);

            m_favoritePresenterItemMatchViewModel = new PresenterItemMatchListerViewModel(m_presenterItemCounterViewModel, m_organizerSessionViewModel);
            m_favoritePresenterItemMatchViewModel.PagingViewModel = new PagingViewModel(m_favoritePresenterItemMatchViewModel, FAVORITE_PER_PAGE);
            // Favorites are sorted through the shared query manager, while paging belongs to this
            // lister alone.
            m_favoritePresenterItemMatchViewModel.SortingViewModel = new RemoteSortingViewModel(m_queryManager, m_favoritePresenterItemMatchViewModel);
            m_favoritePresenterItemMatchViewModel.InitPresenterContext(m_presenterContext);
            // The match lister ignores a retriever given to InitPresenterItemMatchListDataRetriever
            // (its edition strategy lists the context's matches); favorites, never edited here, are
            // listed by a strategy over the favorites retriever.
            m_favoritePresenterItemMatchViewModel.ApplyStrategy(new PresenterItemListerMatchStrategy(m_favoritePresenterItemMatchViewModel, m_presenterContext, m_presenterContext.PresenterItemRetrieverFactory.CreateFavoritePresenterItemMatchDataRetriever()));

            m_navigationContextShareItem = new NavigationContextShareItem();
            m_navigationContextShareItem.Init(organizerInitParams, m_presenterItemCounterViewModel);

            // The stored layout (Large from the constructor) is pushed to the navigation and
            // playlist modules before any module is activated.
            DisplayOrganizerModuleLayout(m_organizerModuleLayout);
            // Entering the init mode activates exactly one module and deactivates the others.
            EnterInitOrganizerMode();
        }

        #endregion

        #region Modules

        public INavigationViewModel NavigationViewModel
        {
            get { return m_navigationViewModel; }
        }

        public IPlaylistListViewModel PlaylistListViewModel
        {
            get { return m_playlistListViewModel; }
        }

        public IPresenterItemMatchListerViewModel FavoritePresenterItemMatchViewModel
        {
            get { return m_favoritePresenterItemMatchViewModel; }
        }

        public IOrganizerSessionViewModel OrganizerSessionViewModel
        {
            get { return m_organizerSessionViewModel; }
        }

        public IShareItem NavigationContextShareItem
        {
            get { return m_navigationContextShareItem; }
        }

        /// <summary>
        /// Whether a search keeps to the current navigation; passed on to the browsing lists.
        /// </summary>
        public bool SearchInContext
        {
            get { return m_searchInContext; }
            set
            {
                m_searchInContext = value;
                // Before Init the browsing module does not exist, so only the field keeps the
                // value and Init copies it across later.
                if (m_remoteBrowsingViewModel != null)
                {
                    m_remoteBrowsingViewModel.SearchInContext = value;
                }
                RaisePropertyChanged("SearchInContext");
            }
        }

        #endregion

        #region Organizer mode

        public ICommand EnterOrganizerModeCommand
        {
            get { return OrganizerCommands.EnterOrganizerModeCommand; }
        }

        public OrganizerModeEnum OrganizerMode
        {
            get { return m_organizerMode; }
        }

        public bool IsOrganizerModeBrowsing
        {
            get { return m_organizerMode == OrganizerModeEnum.Browsing; }
        }

        public bool IsOrganizerModeNavigation
        {
            get { return m_organizerMode == OrganizerModeEnum.Navigation; }
        }

        public bool IsOrganizerModePlaylist
        {
            get { return m_organizerMode == OrganizerModeEnum.Playlist; }
        }

        public bool IsOrganizerModeFavorite
        {
            get { return m_organizerMode == OrganizerModeEnum.Favorite; }
        }

        public OrganizerModeEnum GetInitOrganizerMode()
        {
            return m_initOrganizerMode;
        }

        /// <summary>
        /// Activates the module of the mode and deactivates the others; editing ends with a
        /// change of mode.
        /// </summary>
        public void EnterOrganizerMode(OrganizerModeEnum organizerMode)
        {
            // Editing exists only in browsing (see CanEnterEditingMode), so it is ended before the
            // mode changes.
            if (IsInEditingMode)
            {
                LeaveEditingMode();
            }

            m_organizerMode = organizerMode;

            // Each module receives true only for its own mode. For example, Playlist gives
            // browsing false, navigation false, playlist true and favorite false.
            m_remoteBrowsingViewModel.Activate(organizerMode == OrganizerModeEnum.Browsing);
            m_navigationViewModel.Activate(organizerMode == OrganizerModeEnum.Navigation);
            m_playlistListViewModel.Activate(organizerMode == OrganizerModeEnum.Playlist);
            m_favoritePresenterItemMatchViewModel.Activate(organizerMode == OrganizerModeEnum.Favorite);

            // Every Is… property and CanEnterEditingMode are derived from m_organizerMode, so all
            // of them are raised together with the command's CanExecute.
            RaisePropertyChanged("OrganizerMode");
            RaisePropertyChanged("IsOrganizerModeBrowsing");
            RaisePropertyChanged("IsOrganizerModeNavigation");
            RaisePropertyChanged("IsOrganizerModePlaylist");
            RaisePropertyChanged("IsOrganizerModeFavorite");
            RaisePropertyChanged("CanEnterEditingMode");
            RaiseCanExecuteChanged(EnterOrganizerModeCommand);
        }

        public bool CanEnterOrganizerMode(OrganizerModeEnum organizerMode)
        {
            // Entering is refused while the organizer is frozen. The current mode can be entered
            // again only if its module has been deactivated. For example, in Browsing mode with
            // browsing active this returns false, and for Playlist it returns true.
            return !IsFrozen && (organizerMode != m_organizerMode || !IsModuleActivated(organizerMode));
        }

        public void EnterDefaultOrganizerMode()
        {
            EnterOrganizerMode(OrganizerModeEnum.Browsing);
        }

        public void EnterInitOrganizerMode()
        {
            EnterOrganizerMode(GetInitOrganizerMode());
        }

        private void EnterOrganizerMode_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            EnterOrganizerMode((OrganizerModeEnum)e.Parameter);
            e.Handled = true;
        }

        private void EnterOrganizerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The type test keeps a parameter that is not an OrganizerModeEnum from reaching the
            // cast, and the null test keeps the command disabled before Init.
            e.CanExecute = m_remoteBrowsingViewModel != null && e.Parameter is OrganizerModeEnum && CanEnterOrganizerMode((OrganizerModeEnum)e.Parameter);
        }

        private bool IsModuleActivated(OrganizerModeEnum organizerMode)
        {
            switch (organizerMode)
            {
                case OrganizerModeEnum.Navigation: return m_navigationViewModel.IsActivated;
                case OrganizerModeEnum.Playlist: return m_playlistListViewModel.IsActivated;
                case OrganizerModeEnum.Favorite: return m_favoritePresenterItemMatchViewModel.IsActivated;
                // Browsing and any other value are both answered by the browsing module.
                default: return m_remoteBrowsingViewModel.IsActivated;
            }
        }

        #endregion

        #region Layout

        public bool IsOrganizerModuleLayoutSmall
        {
            get { return m_organizerModuleLayout == OrganizerModuleLayoutEnum.Small; }
        }

        public bool IsOrganizerModuleLayoutLarge
        {
            get { return m_organizerModuleLayout == OrganizerModuleLayoutEnum.Large; }
        }

        public void DisplayOrganizerModuleLayoutLarge()
        {
            DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum.Large);
        }

        public void EnterEditingModeAndDisplayOrganizerModuleLayoutLarge()
        {
            // The layout switches even when editing is not allowed; editing is entered only when
            // CanEnterEditingMode holds.
            DisplayOrganizerModuleLayoutLarge();
            if (CanEnterEditingMode)
            {
                EnterEditingMode();
            }
        }

        /// <summary>
        /// Shows the small layout with the given item as the current item of the browsing list,
        /// when it is listed.
        /// </summary>
        public void DisplayOrganizerModuleLayoutSmall(DCPReference dcpReferenceToShow)
        {
            DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum.Small);

            IPresenterItemListerViewModel lister = m_remoteBrowsingViewModel.PresenterItemListerViewModel;
            if (dcpReferenceToShow != null && lister != null && lister.PresenterItemList != null)
            {
                // The first item whose ContentReference equals the reference wins. With no match,
                // or no loaded list, the current item stays as it was.
                IPresenterItem presenterItem = lister.PresenterItemList.FirstOrDefault(item => item != null && dcpReferenceToShow.Equals(item.ContentReference));
                if (presenterItem != null)
                {
                    lister.CurrentItem = presenterItem;
                }
            }
        }

        private void DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout)
        {
            m_organizerModuleLayout = organizerModuleLayout;
            // Only the navigation and playlist modules take a layout; browsing and favorites do
            // not receive it here.
            m_navigationViewModel.DisplayOrganizerModuleLayout(organizerModuleLayout);
            m_playlistListViewModel.DisplayOrganizerModuleLayout(organizerModuleLayout);

            RaisePropertyChanged("IsOrganizerModuleLayoutSmall");
            RaisePropertyChanged("IsOrganizerModuleLayoutLarge");
        }

        #endregion

        #region Editing

        /// <summary>
        /// Content is edited while browsing, with the right to manage it.
        /// </summary>
        public bool CanEnterEditingMode
        {
            // Raised again by EnterOrganizerMode and by a CanManageContent change in the session.
            get { return IsOrganizerModeBrowsing && !IsFrozen && m_organizerSessionViewModel.CanManageContent; }
        }

        public override void EnterEditingMode()
        {
            // The base state is switched before the browsing module's state, and LeaveEditingMode
            // keeps the same order.
            base.EnterEditingMode();
            m_remoteBrowsingViewModel.EnterEditingMode();
        }

        public override void LeaveEditingMode()
        {
            base.LeaveEditingMode();
            m_remoteBrowsingViewModel.LeaveEditingMode();
        }

        #endregion

        #region Collection context

        public ICommand LeaveCollectionContextCommand
        {
            get { return OrganizerCommands.LeaveCollectionContextCommand; }
        }

        public bool CanLeaveCollectionContext
        {
            get { return !IsFrozen && m_organizerSessionViewModel != null && m_organizerSessionViewModel.IsInCollectionContext; }
        }

        /// <summary>
        /// Goes up from the collection to its channel, and browses the channel from its start.
        /// </summary>
        public void LeaveCollectionContext()
        {
            LocationContext locationContext = m_presenterContext.LocationManager.LocationContext;
            // The same channel with collection id 0, the value that CreateContentContext reads as
            // no collection.
            m_presenterContext.LocationManager.Init(new LocationContext(locationContext.ChannelId, 0));
            // The filters and navigation path that belonged to the collection are dropped too, so
            // browsing shows the channel from its start.
            ResetBrowsingAndNavigationContexts();
        }

        private void LeaveCollectionContext_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            LeaveCollectionContext();
            e.Handled = true;
        }

        private void LeaveCollectionContext_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanLeaveCollectionContext;
        }

        public bool ShowOrganizerHeader
        {
            // The header appears only inside a collection;
            // OnOrganizerSessionViewModel_PropertyChanged raises this when IsInCollectionContext
            // changes.
            get { return m_organizerSessionViewModel != null && m_organizerSessionViewModel.IsInCollectionContext; }
        }

        public string OrganizerHeaderTitle
        {
            get
            {
                if (m_organizerSessionViewModel == null)
                {
                    return null;
                }
                // Inside a collection the title is the collection name; otherwise it is the
                // channel name.
                return m_organizerSessionViewModel.IsInCollectionContext ? m_organizerSessionViewModel.CurrentCollectionName : m_organizerSessionViewModel.CurrentChannelName;
            }
        }

        /// <summary>
        /// Drops the filters and the navigation path, so browsing shows all the content again.
        /// </summary>
        public void ResetBrowsingAndNavigationContexts()
        {
            m_queryManager.ClearAllFilter();
            m_navigationViewModel.NavigateToAllVideos();
        }

        #endregion

        #region Content context

        public bool IsFrozen
        {
            get
            {
                // A missing context or freeze manager counts as not frozen. Otherwise the
                // organizer is frozen while any freeze context of the organizer set is present.
                return m_presenterContext != null && m_presenterContext.FreezeManager != null
                    && m_presenterContext.FreezeManager.HasAtLeastOneFreezeContext(OrganizerFreezeContextSet.ORGANIZER_FREEZECONTEXTSET);
            }
        }

        /// <summary>
        /// The state to come back to: the search, the target, the collection and the first listed
        /// item.
        /// </summary>
        public IContentContext CreateContentContext()
        {
            LocationContext locationContext = m_presenterContext.LocationManager.LocationContext;
            // A collection id of 0 means no collection and is stored as null. For example, 0 gives
            // null and 42 gives 42.
            long? collectionId = locationContext != null && locationContext.CollectionId != 0 ? locationContext.CollectionId : (long?)null;

            // The search is deep-cloned so that later searches cannot change the saved context.
            ContentContext contentContext = new ContentContext(m_presenterContext.SearchContext.DeepClone() as SearchContext, m_presenterContext.DocumentIsTarget, collectionId);
            IPresenterItemListerViewModel lister = m_remoteBrowsingViewModel.PresenterItemListerViewModel;
            if (lister != null && lister.PagingViewModel != null)
            {
                // The start index is filled only when the browsing list has paging; otherwise the
                // default of ContentContext stays.
                contentContext.ContentStartIndex = (int)lister.PagingViewModel.GetNextStartItemIndex();
            }
            return contentContext;
        }

        public void LoadContentContext(IContentContext contentContext, bool organizerModuleLayoutLarge)
        {
            Guard.ArgumentNull("contentContext", contentContext);

            // A context with no search keeps the current search; otherwise its search is copied
            // into the existing SearchContext object instead of replacing that object.
            if (contentContext.SearchContext != null)
            {
                contentContext.SearchContext.DeepCopyTo(m_presenterContext.SearchContext);
            }
            m_presenterContext.ResetDocumentIsTarget(contentContext.DocumentIsTarget);

            // The layout comes first, so the modules have it when browsing is activated. The
            // collection is placed by LoadBrowsingContext before this call.
            DisplayOrganizerModuleLayout(organizerModuleLayoutLarge ? OrganizerModuleLayoutEnum.Large : OrganizerModuleLayoutEnum.Small);
            EnterOrganizerMode(OrganizerModeEnum.Browsing);
        }

        /// <summary>
        /// Places the location in the channel (and the context's collection) before loading the
        /// content context; a null content context browses the whole channel.
        /// </summary>
        public void LoadBrowsingContext(long channelId, IContentContext contentContext, bool organizerModuleLayoutLarge)
        {
            // No content context: the whole channel (its documents, with a new search).
            contentContext = contentContext ?? new ContentContext();

            // A null collection id becomes 0, which is the whole channel without a collection.
            m_presenterContext.LocationManager.Init(new LocationContext(channelId, contentContext.ContentCollectionId ?? 0));
            LoadContentContext(contentContext, organizerModuleLayoutLarge);
        }

        #endregion

        #region Private

        private void InitCommandBindings()
        {
            // Bound once from the constructor, so both commands have handlers before Init; their
            // CanExecute handlers cope with the null modules.
            AddGlobalCommandBinding(EnterOrganizerModeCommand, EnterOrganizerMode_Execute, EnterOrganizerMode_CanExecute);
            AddGlobalCommandBinding(LeaveCollectionContextCommand, LeaveCollectionContext_Execute, LeaveCollectionContext_CanExecute);
        }

        private void OnOrganizerSessionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change into or out of a collection alters the header's visibility, its title and
            // whether LeaveCollectionContext can run.
            if (BindableObject.IsProperty(sender, e, "IsInCollectionContext"))
            {
                RaisePropertyChanged("ShowOrganizerHeader");
                RaisePropertyChanged("OrganizerHeaderTitle");
                RaiseCanExecuteChanged(LeaveCollectionContextCommand);
            }
            else if (BindableObject.IsProperty(sender, e, "CurrentCollectionName") || BindableObject.IsProperty(sender, e, "CurrentChannelName"))
            {
                RaisePropertyChanged("OrganizerHeaderTitle");
            }
            else if (BindableObject.IsProperty(sender, e, "CanManageContent"))
            {
                RaisePropertyChanged("CanEnterEditingMode");
            }
        }

        #endregion
    }
}
