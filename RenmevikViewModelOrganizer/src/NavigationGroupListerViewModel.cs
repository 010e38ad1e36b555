/*
 * Shows navigation groups one page at a time for the current navigation context, and always puts a
 * root entry first. A data retriever is attached through InitNavigationGroupListDataRetriever and
 * a presenter context through InitPresenterContext. DisplayContent needs both: it refreshes the
 * root's item count, then asks the retriever for the total group count and the current page of
 * groups, and the results come back through the handlers registered on the retriever. The root
 * item count is either loaded from a value the counter already holds for the path, or requested
 * under a query token that maps back to a copy of the path, so a late reply can still be matched.
 * Setting a navigation header with a non-empty keyword header resets the list and moves paging to
 * the first page. Layout flags derived from the content list layout are pushed onto every group
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Renmevik.Common;
using Renmevik.Common.MvvmCoreOsBase;

using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Model.Organizer;

using Renmevik.Library.Base;

using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.ViewModel.Organizer
{
    #region NavigationGroupListerViewModel class

    //*****************************************************************************
    // NavigationGroupListerViewModel class
    //
    // This class is an implementation of the INavigationGroupListerViewModel interface
    //*****************************************************************************
    public class NavigationGroupListerViewModel : ContentListerWithPagingViewModel, INavigationGroupListerViewModel
    {
        #region Protected Members

        /// <summary>
        /// Set by InitPresenterContext. While it is null, DisplayContent and
        /// ValidateRetrieveObjectSate throw InvalidOperationException.
        /// </summary>
        protected IPresenterContext m_presenterContext;
        /// <summary>
        /// Null until InitNavigationGroupListDataRetriever is called, and DisplayContent refuses to
        /// run until then.
        /// </summary>
        protected INavigationGroupListDataRetriever m_navigationGroupListDataRetriever;
        /// <summary>
        /// A null list means there is no data yet, so HasContentData is false. This differs from an
        /// empty list: Reset sets the field to null, while ClearContent only empties it.
        /// </summary>
        protected ObservableCollection<INavigationGroupViewModel> m_navigationGroupList;

        /// <summary>
        /// The same instance is reused for every retrieval and is always placed first in each list
        /// built by OnNavigationGroupListRetrieved.
        /// </summary>
        protected NavigationGroupRootViewModel m_navigationGroupRootViewModel;
        /// <summary>
        /// Either None, or ShowTopicRightThumbnail when the layout is MiniList. It is assigned to
        /// every group view model, the root included.
        /// </summary>
        protected NavigationGroupLayoutEnum m_defaultNavigationGroupLayoutFlags;

        /// <summary>
        /// Shared with the root view model, so the counts loaded, updated or stored here for a
        /// navigation path are the ones the root sees.
        /// </summary>
        protected IPresenterItemCounterViewModel m_presenterItemCounterViewModel;

        // Map between a QueryToken obtain from OnTotalItemRetrieved called after the TotalItemRetriever of TrimmedPresenterItemCounterViewModel was called,
        // and a NavigationPath with its associated target, since after the data is retrieved we need these info.
        // An object is used as a value to handle cases where two identical query are sent, ignoring a <QueryToken, NavigationPath> association that replace another one.
        protected Dictionary<QueryToken, NavigationPathWithTarget> m_tokenNavigationPathWithTargetDictionnary;

        #endregion

        #region Public Methods

        /// <summary>
        /// Neither the retriever nor the presenter context is supplied here, so both Init methods
        /// must run before DisplayContent.
        /// </summary>
        public NavigationGroupListerViewModel(IPresenterItemCounterViewModel presenterItemCounterViewModel, IOrganizerSessionViewModel organizerSessionViewModel)
        {
            // Init members
            m_presenterItemCounterViewModel = presenterItemCounterViewModel;

            m_navigationGroupListDataRetriever = null;
            m_navigationGroupList = null;

            // The root receives the same counter instance, so root counts set by this lister reach
            // it.
            m_navigationGroupRootViewModel = new NavigationGroupRootViewModel(m_presenterItemCounterViewModel, organizerSessionViewModel);
            
            // The flags are computed from the layout current at construction and are recomputed in
            // DisplayContentListLayout.
            ConfigDefaultNavigationGroupLayoutFlags();
        }

        public void InitNavigationGroupListDataRetriever(INavigationGroupListDataRetriever navigationGroupListDataRetriever)
        {
            if (navigationGroupListDataRetriever == null)
            {
                // Throws ArgumentNullException on a null retriever, before any member or handler
                // is set.
                throw new ArgumentNullException("Cannot InitNavigationGroupListDataRetriever with null.");
            }

            // Init members
            m_navigationGroupListDataRetriever = navigationGroupListDataRetriever;

            // Register data access events
            m_navigationGroupListDataRetriever.NavigationGroupListDataRetrieverError += new DataAccessorErrorHandler(OnNavigationGroupListDataRetrieverError);
            // The list and count handlers ignore their query token. Only the root count handler
            // below matches replies by token.
            m_navigationGroupListDataRetriever.NavigationGroupListRetrieved += new NavigationGroupListRetrievedHandler(OnNavigationGroupListRetrieved);
            m_navigationGroupListDataRetriever.NavigationGroupTotalCountRetrieved += new NavigationGroupTotalCountRetrievedHandler(OnNavigationGroupTotalCountRetrieved);
            
            m_navigationGroupListDataRetriever.NavigationRootTotalItemCountRetrieved += new NavigationRootTotalItemCountRetrievedHandler(OnNavigationRootTotalItemCountRetrieved);
            m_navigationGroupListDataRetriever.NavigationRootTotalItemCountRetrieverError += new DataAccessorErrorHandler(OnNavigationRootTotalItemCountRetrieverError);

            // When the retriever also implements IDataRetrieverCache, it is kept in the inherited
            // cache field; otherwise that field is left untouched.
            if (m_navigationGroupListDataRetriever is IDataRetrieverCache)
            {
                m_dataRetrieverCache = m_navigationGroupListDataRetriever as IDataRetrieverCache;
            }
        }

        public ReadOnlyObservableCollection<INavigationGroupViewModel> NavigationGroupList
        {
            get
            {
                if (m_navigationGroupList != null)
                {
                    // Each get wraps the same backing collection in a new read-only view, so later
                    // additions show through a view taken earlier.
                    return new ReadOnlyObservableCollection<INavigationGroupViewModel>(m_navigationGroupList);
                }
                return null;
            }
        }

        /// <summary>
        /// With addTo false, the incoming collection becomes the list as it is. With addTo true,
        /// the list is created if needed, and an incoming item is appended only when
        /// NavigationGroupViewModelComparer finds no equal item already present. For example, if
        /// the comparer treats the root as equal to itself, appending [root, B, C] to [root, A, B]
        /// gives [root, A, B, C].
        /// </summary>
        private void UpdateNavigationGroupList(ObservableCollection<INavigationGroupViewModel> list, bool addTo)
        {
            if (!addTo)
            {
                m_navigationGroupList = list;
            }
            else
            {
                if (m_navigationGroupList == null)
                {
                    m_navigationGroupList = new ObservableCollection<INavigationGroupViewModel>();
                }

                foreach (INavigationGroupViewModel navigationGroupViewModel in list)
                {
                    if (!m_navigationGroupList.Contains(navigationGroupViewModel, new NavigationGroupViewModelComparer()))
                    {
                        m_navigationGroupList.Add(navigationGroupViewModel);
                    }
                }
            }

            // HasContentData and ContentCount are derived from the same field, so they are raised
            // together with the list.
            RaisePropertyChanged("NavigationGroupList");
            RaisePropertyChanged("HasContentData");
            RaisePropertyChanged("ContentCount");
        }

        /// <summary>
        /// Returns null when no presenter context is set. Otherwise it reads through SearchContext
        /// without a null check.
        /// </summary>
        private NavigationContext NavigationContext
        {
            get
            {
                if(m_presenterContext == null)
                {
					return null;
                }

                return m_presenterContext.SearchContext.NavigationContext;
            }
        }

        #endregion

        #region IPresenterServiceViewModel Members

        public void InitPresenterContext(IPresenterContext presenterContext)
        {
            // Init members
            m_presenterContext = presenterContext;
            // The root is given the same context, so it works on the same navigation state as the
            // lister.
            m_navigationGroupRootViewModel.InitPresenterContext(presenterContext);

            // The handler is attached to the NavigationContext instance present at this moment.
            RegisterNavigationContextPropertyChange();
        }

        protected void RegisterNavigationContextPropertyChange()
        {
            if (m_presenterContext != null)
            {
                m_presenterContext.SearchContext.NavigationContext.PropertyChanged += new PropertyChangedEventHandler(NavigationContext_PropertyChanged);
            }
        }

        private void NavigationContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to NavigationHeader is handled. A null header, or a header whose
            // keyword header is empty, leaves the list as it is.
            if (BindableObject.IsProperty(sender, e, "NavigationHeader"))
            {
                // When a new query is set into the NavigationContext it means that a new search item has been clicked (just after the click, before OnNewSearchResultSet gets called)
                // We detect the case where the user only modify the sortfilter and keep the previous navigation path.

                if (m_presenterContext != null)
                {
                    // NavigationHeader could be null if no previous query was set
                    if (m_presenterContext.SearchContext.NavigationContext.NavigationHeader != null)
                    {
                        // Is keyword header empty ? Means new path has no search clause
                        if (!m_presenterContext.SearchContext.NavigationContext.NavigationHeader.KeywordHeader.IsEmpty)
                        {
                            HandleNewNavigationHeader();
                        }
                    }
                }
            }
        }

        private void HandleNewNavigationHeader()
        {
            // Reset empties the list, sets it to null and resets the page index and total count,
            // so the next display starts from the first page.
            Reset();
            PagingViewModel.GoToFirstPage();
        }

        #endregion

        #region IDataDisplayer Members

        public override bool ShowPaging
        {
            get
            {
                // The paging control shows for every layout except MiniList. In MiniList, only the
                // base decides.
                return base.ShowPaging || ContentListLayout != ContentListLayoutEnum.MiniList;
            }
        }

        public override void DisplayContent()
        {
            if (m_navigationGroupListDataRetriever == null)
            {
                throw new InvalidOperationException("NavigationGroupLister cannot DisplayCurrentPage with null provider");
            }

            if (m_presenterContext == null)
            {
                throw new InvalidOperationException("NavigationGroupLister cannot DisplayCurrentPage with null PresenterContext");
            }

            // When the lister is not activated, nothing is requested and the retrieving state is
            // left unchanged.
            if (IsActivated)
            {
                try
                {
                    // The retrieving state is cleared by OnNavigationGroupListRetrieved, by the
                    // retriever error handler or by the catch below. A total count reply on its
                    // own does not clear it.
                    SetRetrievingData(true, FreezeContext.NavigationGroupRetrieve);

                    // The root count is refreshed before the page request, using the cached value
                    // when one exists.
                    UpdateNavigationPathRootTotalItemCount();
                    
                    // Both bounds come from the paging view model. ShouldAddItems later decides
                    // whether the returned page replaces the list or is appended to it.
                    long firstItemIndex = PagingViewModel.GetNextStartItemIndex();
                    long lastItemIndex = PagingViewModel.GetNextEndItemIndex();

                    // No query token is passed, which is consistent with the list and count
                    // handlers ignoring theirs.
                    m_navigationGroupListDataRetriever.RetrieveNavigationGroupTotalCountAndList(m_presenterContext.SessionManager,
                                                                                                m_presenterContext.LocationManager.LocationContext,
                                                                                                m_presenterContext.SearchContext.NavigationContext,
                                                                                                DocumentIsTarget, 
                                                                                                firstItemIndex, 
                                                                                                lastItemIndex,
                                                                                                null);
                }
                catch (Exception exception)
                {
                    // On a synchronous failure the freeze is released before the exception is
                    // reported, so the list is not left frozen.
                    SetRetrievingData(false, FreezeContext.NavigationGroupRetrieve);

                    if (exception != null)
                    {
                        SystemUIHandler.ReportException(exception);
                    }
                }
            }
        }

        public bool DocumentIsTarget
        {
            get
            {
                // False when no presenter context is set.
                return m_presenterContext != null && m_presenterContext.DocumentIsTarget;
            }
        }

        private void OnNavigationGroupListRetrieved(IEnumerable<NavigationGroup> navigationGroupList, QueryToken queryToken)
        {
            // A fresh collection is built on each reply, and UpdateNavigationGroupList then uses
            // it either as the new list or as a source of items to append.
            ObservableCollection<INavigationGroupViewModel> groupList = new ObservableCollection<INavigationGroupViewModel>();

            // Apply layout on root if it has changed 
            if (m_navigationGroupRootViewModel.NavigationGroupLayout != m_defaultNavigationGroupLayoutFlags)
            {
                // Because the root is reused, it may still carry flags from an earlier layout, so
                // it is reset to the current defaults.
                m_navigationGroupRootViewModel.NavigationGroupLayout = m_defaultNavigationGroupLayoutFlags;
            }
        
            groupList.Add(m_navigationGroupRootViewModel);
            
            // A null group list yields a list holding only the root.
            if (navigationGroupList != null)
            {
                foreach(NavigationGroup group in navigationGroupList)
                {
                    // Groups with an empty GroupTopic are skipped, so they never appear and are
                    // never counted in ContentCount.
                    if (!group.GroupTopic.IsEmpty)
                    {
                        INavigationGroupViewModel groupViewModel = new NavigationGroupViewModel(group);
                        groupViewModel.NavigationGroupLayout = m_defaultNavigationGroupLayoutFlags;
                        groupList.Add(groupViewModel);
                    }
                }
            }
 
            // This decides between replacing the list and appending to it.
            UpdateNavigationGroupList(groupList, PagingViewModel.ShouldAddItems());
            // The freeze is released only after the list has been stored and its change
            // notifications have been raised.
            SetRetrievingData(false, FreezeContext.NavigationGroupRetrieve);
        }

        private void OnNavigationGroupTotalCountRetrieved(long navigationGroupTotalCount, QueryToken queryToken)
        {
            // The count is applied only when PagingViewModel is the concrete PagingViewModel type.
            PagingViewModel pagingViewModel = PagingViewModel as PagingViewModel;
            if (pagingViewModel != null)
            {
                // The count is pushed whenever it differs from the current total. A zero count is
                // always pushed, even when the total is already zero.
                if (navigationGroupTotalCount == 0 || pagingViewModel.TotalItemCount != navigationGroupTotalCount)
                {
                    pagingViewModel.ChangeTotalItemCount(navigationGroupTotalCount, false);
                }
            }
        }

        private void OnNavigationGroupListDataRetrieverError(Exception exception)
        {
            // Releases the same freeze that DisplayContent set, so a failed retrieval does not
            // leave the lister frozen.
            SetRetrievingData(false, FreezeContext.NavigationGroupRetrieve);
            if (exception != null)
            {
                SystemUIHandler.ReportException(exception);
            }
        }

        /// <summary>
        /// Checks the same preconditions as DisplayContent and is used before a root count request.
        /// </summary>
        private void ValidateRetrieveObjectSate()
        {
            if (m_navigationGroupListDataRetriever == null)
            {
                throw new InvalidOperationException("NavigationGroupLister cannot retrieve content with null DataRetriever");
            }

            if (m_presenterContext == null)
            {
                throw new InvalidOperationException("NavigationGroupLister cannot retrieve content with null PresenterContext");
            }
        }

        private void UpdateNavigationPathRootTotalItemCount()
        {
            // Here the target flag comes from the parent navigation search result type being
            // Association, not from the DocumentIsTarget property.
            bool documentIsTarget = (m_presenterContext.NavigationManager.GetParentNavigationSearchResultType() == NavigationTreeDefinitionItem.SearchResultTypeEnum.Association);
            
            // The live path is read here and used to look up or request the root count.
            NavigationPath navigationPath = m_presenterContext.SearchContext.NavigationContext.NavigationPath;

            // Try to get the TotalItem previously stored
            if (m_presenterItemCounterViewModel.HasNavigationPathPresenterItemCount(navigationPath, documentIsTarget))
            {
                // Get it and put it in the Clause
                m_presenterItemCounterViewModel.LoadNavigationPathPresenterItemCount(navigationPath, documentIsTarget);
            }
            else
            {
                // Handle the case where the previous query targeted a Document and the actual one targets an Association, so the path (and the TotalItem) are different.
                m_presenterItemCounterViewModel.HideNavigationPathPresenterItemCountIfDoesNotMatch(navigationPath, documentIsTarget);

                // This will retrieve and update the TotalCount of items
                RetrieveNavigationRootTotalItemCount(navigationPath, documentIsTarget);
            }

            // Default: TotalItemCount is left = 0 (it will be updated by the TotalItemRetriever)
        }

        /// <summary>
        /// The path is deep-cloned before it is stored, so later changes to the live path do not
        /// alter the entry. The reply is matched through the query token.
        /// </summary>
        private void RetrieveNavigationRootTotalItemCount(NavigationPath navigationPath, bool documentIsTarget)
        {
            ValidateRetrieveObjectSate();

            // When the lister is inactive, no token is created and nothing is requested.
            if (IsActivated)
            {
                try
                {
                    // Initialize the dictionary if necessary
                    if (m_tokenNavigationPathWithTargetDictionnary == null)
                    {
                        // The map is created on the first request.
                        m_tokenNavigationPathWithTargetDictionnary = new Dictionary<QueryToken, NavigationPathWithTarget>();
                    }

                    // Create a new query token
                    QueryToken queryToken = QueryTokenGenerator.GenerateNewQueryToken();

                    // Add NavigationPath to the dictionary
                    m_tokenNavigationPathWithTargetDictionnary.Add(queryToken, new NavigationPathWithTarget((NavigationPath)navigationPath.DeepClone(), documentIsTarget));

                    // Retrieve the count
                    m_navigationGroupListDataRetriever.RetrieveNavigationRootTotalItemCount
                    (
                        m_presenterContext.SessionManager,
                        m_presenterContext.LocationManager.LocationContext,
                        navigationPath,
                        documentIsTarget,
                        queryToken
                    );
                }
                catch (Exception exception)
                {
                    if (exception != null)
                    {
                        // A failed request is reported. The token added above may stay in the map.
                        SystemUIHandler.ReportException(exception);
                    }
                }
            }
        }

        /// <summary>
        /// Tokens not found in the map are ignored. When the current path still equals the
        /// requested one, the count is applied at once; otherwise it is only stored, so
        /// LoadNavigationPathPresenterItemCount can find it when that path comes back.
        /// </summary>
        private void OnNavigationRootTotalItemCountRetrieved(long totalItemCount, QueryToken queryToken)
        {
            if (m_tokenNavigationPathWithTargetDictionnary.ContainsKey(queryToken))
            {
                NavigationPathWithTarget navigationPathWithTarget = m_tokenNavigationPathWithTargetDictionnary[queryToken];

                if (m_presenterContext.SearchContext.NavigationContext.NavigationPath.Equals(navigationPathWithTarget.NavigationPath))
                {
                    m_presenterItemCounterViewModel.UpdateNavigationPathPresenterItemCount(navigationPathWithTarget.NavigationPath, totalItemCount, navigationPathWithTarget.DocumentIsTarget);
                }
                else
                {
                    m_presenterItemCounterViewModel.StoreNavigationPathPresenterItemCount(navigationPathWithTarget.NavigationPath, totalItemCount, navigationPathWithTarget.DocumentIsTarget);
                }

                // The entry is removed once handled, so the map holds only requests still waiting
                // for a reply.
                m_tokenNavigationPathWithTargetDictionnary.Remove(queryToken);
            }
        }

        private void OnNavigationRootTotalItemCountRetrieverError(Exception exception)
        {
            // Only reports the error. The root count request never set the retrieving state, so
            // there is nothing to release.
            if (exception != null)
            {
                SystemUIHandler.ReportException(exception);
            }
        }
        
        public override void Reset()
        {
            // Empties the list and then drops it, so HasContentData becomes false and ContentCount
            // becomes 0.
            ClearContent();
            m_navigationGroupList = null;

            PagingViewModel.ResetPageIndexAndTotalItemCount();
        }

        public void ClearCache()
        {
            // Delegates to the inherited ClearDataRetrieverCache.
            ClearDataRetrieverCache();
        }

        public override void ClearContent()
        {
            // The instance is kept, so HasContentData stays true while ContentCount drops to 0.
            if(m_navigationGroupList != null)
            {
                m_navigationGroupList.Clear();
            }
        }

        public override bool HasContentData
        {
            get
            {
                // True as soon as a list exists, even when that list is empty.
                return m_navigationGroupList != null;
            }
        }

        public override int ContentCount
        {
            get
            {
                return m_navigationGroupList != null ? m_navigationGroupList.Count : 0;
            }
        }

        public override void DisplayContentListLayout(ContentListLayoutEnum contentListLayout)
        {
            // The base switches the layout first, because ConfigDefaultNavigationGroupLayoutFlags
            // reads ContentListLayout.
            base.DisplayContentListLayout(contentListLayout);

            // Reconfigure NavigationGroupLayout so all items present are updated
            ConfigDefaultNavigationGroupLayoutFlags();
            // Pushes the new flags onto every item already listed, the root included.
            ConfigNavigationGroupListWithDefaultNavigationGroupLayoutFlags();
        }

        protected void ConfigNavigationGroupListWithDefaultNavigationGroupLayoutFlags()
        {
            if (m_navigationGroupList != null)
            {
                // Update all items in m_navigationGroupList
                foreach (INavigationGroupViewModel navigationGroup in m_navigationGroupList)
                {
                    navigationGroup.NavigationGroupLayout = m_defaultNavigationGroupLayoutFlags;
                }
            }
        }

        /// <summary>
        /// Only MiniList adds ShowTopicRightThumbnail; every other layout gives None.
        /// </summary>
        private void ConfigDefaultNavigationGroupLayoutFlags()
        {
           NavigationGroupLayoutEnum flags = NavigationGroupLayoutEnum.None;

            if (ContentListLayout == ContentListLayoutEnum.MiniList)
            {
                flags |= NavigationGroupLayoutEnum.ShowTopicRightThumbnail;
            }

            m_defaultNavigationGroupLayoutFlags = flags;
        }
        
        #endregion
    }

    #endregion // NavigationGroupListerViewModel class
}
