/*
 * Serves the user's favorite matches to presenters from local caches and falls back to
 * asynchronous web-service calls when a cache cannot answer. A second class adds or removes a
 * single match from the favorites on the server. The retriever keeps three caches: a total count,
 * the favorite references in the order the server returned them, and match details kept at the
 * same positions as those references. Every request goes through one lazily created client, and
 * its completion handlers refresh the caches and raise the retrieval events.
 * RetrievePresenterItemMatchTotalCountAndList chains the count, then the references, then the
 * details for an index range, keeping the session and range in m_storedParameters between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Renmevik.Library.Base;

using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The retrieval methods read the shared caches under lock(this). The completion handlers and
    /// ClearCache change them without taking that lock.
    /// </summary>
    internal class FavoriteMatchListDataRetriever : IPresenterItemMatchListDataRetriever, IFavoriteReferenceDataRetriever, IDataRetrieverCache
    {
        /// <summary>
        /// Created on first use by GetInnerWebServiceInstance. Because every request goes through
        /// this one client, the permanently attached handlers see each completion.
        /// </summary>
        private WebServiceClient m_webService = null;
        private ICommonPresenterDataGlobalCache m_presenterDataGlobalCache = null;

        // Cached Values
        private int m_cachedFavoriteMatchTotalCount = 0;
        /// <summary>
        /// Position i holds the details for reference i. Gaps left when a later range arrives first
        /// hold null.
        /// </summary>
        private List<MatchBasic> m_cachedFavoriteMatchList = null;
        /// <summary>
        /// Index i here is index i of the presenter's list. RequestedMatchIdList turns an index
        /// range into match ids through this list.
        /// </summary>
        private List<DCPReference> m_cachedFavoriteReferenceList = null;

        /// <summary>
        /// A single slot holding { sessionManager, startIndex, endIndex } for the chained handlers.
        /// Each list or count-and-list request overwrites it, so the handlers use the request
        /// stored last.
        /// </summary>
        object[] m_storedParameters = null;
        
        // Events
        public event DataAccessorErrorHandler PresenterItemMatchListDataRetrieverError;
        /// <summary>
        /// Raised with items that the global cache builds from MatchBasic entries, either
        /// synchronously on a cache hit or from a completion handler.
        /// </summary>
        public event PresenterItemMatchListRetrievedHandler PresenterItemMatchListRetrieved;
        public event PresenterItemMatchRetrievedHandler PresenterItemMatchRetrieved;
        public event PresenterItemMatchTotalCountRetrievedHandler PresenterItemMatchTotalCountRetrieved;

        internal FavoriteMatchListDataRetriever(ICommonPresenterDataGlobalCache presenterDataGlobalCache)
        {
            m_presenterDataGlobalCache = presenterDataGlobalCache;

            // Creates both cache lists, which every other member then treats as non-null.
            ClearCache();
        }

        public void RetrieveMostRecentPresenterItemMatch(ISessionManager sessionManager, ILocationManager locationManager, QueryToken queryToken)
        {
            // For now none of the Favorite retrievals use this method
        }

        public void RetrievePresenterItemMatchList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, Document.KindEnum? documentKind)
        {
            // Both flags start true. With no usable cache, the reference list is fetched first and
            // its internal handler then requests the match details.
            bool getFavoriteListCache = true;
            bool getMatchInfoCache = true;
            lock (this)
            {
                // A cache hit needs entries up to endIndex inclusive, none of them null padding, and
                // the range passed on is endIndex - startIndex + 1 long. Example:
                // start 0, end 9 needs 10 cached entries and passes all 10 of them.
                if (m_cachedFavoriteMatchList.Count() >= endIndex + 1
                    && !m_cachedFavoriteMatchList.Skip((int)startIndex).Take((int)(endIndex - startIndex + 1)).Any(x => x == null))
                {
                    getFavoriteListCache = false;
                    getMatchInfoCache = false;

                    NotifyFavoriteMatchList(m_cachedFavoriteMatchList.GetRange((int)startIndex, (int)(endIndex - startIndex + 1)).ToArray(), queryToken);
                }
                // This test runs even after a match-cache hit. When the references also reach
                // endIndex, the details are requested again and listeners get the range a second
                // time.
                if (m_cachedFavoriteReferenceList.Count >= endIndex + 1)
                {
                    getFavoriteListCache = false;
                    getMatchInfoCache = true;
                }
            }


            if (getFavoriteListCache)
            {
                // Added next to the permanent handler, so both run on completion. The internal one
                // detaches itself after one use.
                GetInnerWebServiceInstance().GetFavoriteMatchListCompleted += new EventHandler<AsyncCompletedEventArgs<DCPReference[]>>(WebService_GetFavoriteMatchListCompleted_Internal);
                // The handlers read these back by position with (long) unboxing casts, so the
                // order and the long types must stay as they are.
                m_storedParameters = new object[] { sessionManager, startIndex, endIndex };
                GetInnerWebServiceInstance().GetFavoriteMatchListAsync(sessionManager.SecurityToken, queryToken);  // The completion handler then retrieves the match info.
            }
            else if (getMatchInfoCache)
            {
                DoGetMatchInfoListFromIdAsync(sessionManager.SecurityToken, startIndex, endIndex, queryToken);  // increment cache here
            }

        }

        public void RetrievePresenterItemMatchTotalCount(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, QueryToken queryToken)
        {
            bool getFreshData = true;
            lock (this)
            {
                // Zero stands for "no cached count", so a server count of zero is requested again
                // on each call.
                if (m_cachedFavoriteMatchTotalCount != 0)
                {
                    getFreshData = false;
                    NotifyFavoriteCount(m_cachedFavoriteMatchTotalCount, queryToken);
                }
            }

            if (getFreshData)
            {
                // Look for a new count from the server
                GetInnerWebServiceInstance().CountFavoriteMatchAsync(sessionManager.SecurityToken, queryToken);
            }
        }

        public void RetrievePresenterItemMatchTotalCountAndList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, Document.KindEnum? documentKind)
        {
            // Read once, before the count call. When the count is missing, both internal handlers
            // are attached: the count completion leads to the reference request, and that
            // completion leads to the detail request.
            bool countCached = m_cachedFavoriteMatchTotalCount != 0;
            if (!countCached)
            {
                GetInnerWebServiceInstance().CountFavoriteMatchCompleted += new EventHandler<AsyncCompletedEventArgs<int>>(WebService_CountFavoriteMatchCompleted_Internal);
                GetInnerWebServiceInstance().GetFavoriteMatchListCompleted += new EventHandler<AsyncCompletedEventArgs<DCPReference[]>>(WebService_GetFavoriteMatchListCompleted_Internal);
            }
            
            // Stored before the count request, because the internal count handler reads the
            // session manager from slot 0.
            m_storedParameters = new object[] { sessionManager, startIndex, endIndex };
            RetrievePresenterItemMatchTotalCount(sessionManager, locationManager, searchContext, queryToken);
            // With a known count, the list is requested at once, without
            // waiting for the chained calls.
            if (countCached)
            {
                RetrievePresenterItemMatchList(sessionManager, locationManager, searchContext, startIndex, endIndex, queryToken, documentKind);
            }
        }

        // Event
        public event FavoriteReferenceRetrievedHandler FavoriteReferenceListRetrieved;        

        public void RetrieveFavoriteReferenceList(ISessionManager sessionManager, QueryToken queryToken)
        {
            bool getFreshData = true;
            lock (this)
            {
                // An empty reference list counts as uncached, so a user without favorites causes a
                // server request on every call.
                if (m_cachedFavoriteReferenceList.Count != 0)
                {
                    getFreshData = false;
                    NotifyFavoriteReferenceList(m_cachedFavoriteReferenceList.ToArray(), queryToken);
                }
            }

            if (getFreshData)
            {
                // Refresh from the server
                GetInnerWebServiceInstance().GetFavoriteMatchListAsync(sessionManager.SecurityToken, queryToken);
            }
        }

        /// <summary>
        /// Clears existing lists in place and creates missing ones, which lets the constructor use
        /// this method to set up the caches.
        /// </summary>
        public void ClearCache()
        {
            if (m_cachedFavoriteMatchList != null)
                m_cachedFavoriteMatchList.Clear();
            else
                m_cachedFavoriteMatchList = new List<MatchBasic>();

            if (m_cachedFavoriteReferenceList != null)
                m_cachedFavoriteReferenceList.Clear();
            else
                m_cachedFavoriteReferenceList = new List<DCPReference>();

            // Zero marks the count as unknown, so the next count request goes to the server.
            m_cachedFavoriteMatchTotalCount = 0;
        }

        /// <summary>
        /// Permanent handler for reference lists. On success the cache is replaced by the result.
        /// On error or cancellation, listeners still receive the previously cached references,
        /// which may be an empty array.
        /// </summary>
        private void WebService_GetFavoriteMatchListCompleted(object sender, AsyncCompletedEventArgs<DCPReference[]> e)
        {
            // Notify error if it is already not notified
            if (e.Error != null)
            {
                NotifyError(e.Error);
            }

            // Update Cache
            if (!e.Cancelled && e.Error == null)
                m_cachedFavoriteReferenceList = e.Result.ToList();

            // Notify Users
            NotifyFavoriteReferenceList(m_cachedFavoriteReferenceList.ToArray(), (QueryToken)e.UserState);
        }

        /// <summary>
        /// Chained step for list requests. It detaches itself, runs the permanent handler's logic,
        /// and on success requests details for the stored index range.
        /// </summary>
        private void WebService_GetFavoriteMatchListCompleted_Internal(object sender, AsyncCompletedEventArgs<DCPReference[]> e)
        {
            // Notify error if it is already not notified
            if (e.Error != null)
            {
                NotifyError(e.Error);
            }

            // Remove completed event
            m_webService.GetFavoriteMatchListCompleted -= new EventHandler<AsyncCompletedEventArgs<DCPReference[]>>(WebService_GetFavoriteMatchListCompleted_Internal);   
            // The permanent handler is still attached to the client, so the error report, cache
            // update and notification happen once more for the same completion.
            WebService_GetFavoriteMatchListCompleted(sender, e);

            if (!e.Cancelled && e.Error == null)
            {
                // With a valid stored state, the ids come from the reference cache that was
                // refreshed just above.
                if (m_storedParameters != null && m_storedParameters.Length == 3)
                {
                    string securityToken = ((ISessionManager)m_storedParameters[0]).SecurityToken;
                    long startIndex = (long)m_storedParameters[1];
                    long endIndex = (long)m_storedParameters[2];
                    // e.UserState is the query token sent with the list request. It becomes slot 0
                    // of the detail request's state, which the detail handler casts back to
                    // QueryToken.
                    DoGetMatchInfoListFromIdAsync(securityToken, startIndex, endIndex, e.UserState);  // increment cache here
                }
            }
        }

        /// <summary>
        /// On error or cancellation, listeners receive the previously cached count, which is zero
        /// when none was cached.
        /// </summary>
        private void WebService_CountFavoriteMatchCompleted(object sender, AsyncCompletedEventArgs<int> e)
        {
            // Notify error if it is already not notified
            if (e.Error != null)
                NotifyError(e.Error);

            // Update Cache
            if (!e.Cancelled && e.Error == null)
                m_cachedFavoriteMatchTotalCount = e.Result;

            // Notify Users
            NotifyFavoriteCount(m_cachedFavoriteMatchTotalCount, (QueryToken)e.UserState);
        }

        private void WebService_CountFavoriteMatchCompleted_Internal(object sender, AsyncCompletedEventArgs<int> e)
        {
            // Notify error if it is already not notified
            if (e.Error != null)
            {
                NotifyError(e.Error);
            }

            // Remove completed event
            m_webService.CountFavoriteMatchCompleted -= new EventHandler<AsyncCompletedEventArgs<int>>(WebService_CountFavoriteMatchCompleted_Internal);
            // Runs the permanent count logic directly. That handler is also attached to the
            // client, so it runs a second time for this completion.
            WebService_CountFavoriteMatchCompleted(this, e);

            if (!e.Cancelled && e.Error == null)
            {
                // request favorite matches
                ISessionManager sessionManager = (ISessionManager)m_storedParameters[0];
                // The chain reaches the server only when the reference cache is empty. Otherwise
                // the cached references are sent at once, no list request is made, and the
                // attached internal list handler waits for a later list completion.
                RetrieveFavoriteReferenceList(sessionManager, (QueryToken)e.UserState);
            }
        }

        /// <summary>
        /// Merges the returned details into the match cache at startIndex and sends the requested
        /// range to listeners.
        /// </summary>
        private void WebService_GetMatchInfoListFromIdCompleted(object sender, AsyncCompletedEventArgs<MatchBasic[]> e)
        {
            // Notify error if it is already not notified
            if (e.Error != null)
                NotifyError(e.Error);

            // Update Cache
            if (!e.Cancelled && e.Error == null)
            {
                // Built by DoGetMatchInfoListFromIdAsync as { query token, startIndex, endIndex }.
                // These casts rely on that order and on the indexes being boxed longs.
                object[] state = (object[])e.UserState;

                QueryToken queryToken = (QueryToken)state[0];
                long startIndex = (long)state[1];
                long endIndex = (long)state[2];

                MatchBasic[] returnedMatches = e.Result;
                List<MatchBasic> matchesToBeCreated = new List<MatchBasic>(returnedMatches);
                // Recomputed from the reference cache as it is when the reply arrives, so
                // positions are matched against those references.
                List<long> requestedMatchIds = RequestedMatchIdList(startIndex, endIndex);

                // If there is some matches that are not listed on service list, fill it with fake information
                if (matchesToBeCreated.Count != requestedMatchIds.Count)
                {
                    // Requested ids that the service did not return get a placeholder. Example:
                    // requested 7, 3, 9 with reply 3, 9 leaves 7 missing, so a MatchBasic carrying
                    // only reference 7's ids is appended, giving 3, 9, 7.
                    foreach (long matchId in requestedMatchIds)
                    {
                        MatchBasic matchInfo = matchesToBeCreated.FirstOrDefault(x => x.Id == matchId);
                        if (matchInfo == null)
                        {
                            // Every requested id was read from this list, so First finds it.
                            DCPReference reference = m_cachedFavoriteReferenceList.First(x => x.MatchId == matchId);
                            matchInfo = new MatchBasic { Id = reference.MatchId, ContentPoolId = reference.PoolId, CollectionId = reference.CollectionId };
                            matchesToBeCreated.Add(matchInfo);
                        }
                    }
                }

                // Order the list as the match ids were requested.
                MatchBasic[] matchesToNotify = new MatchBasic[matchesToBeCreated.Count];
                // Each match goes to its id's position in the request, so 3, 9, 7 becomes 7, 3, 9.
                // A returned id that was not requested gets -1 and is dropped, leaving a null
                // slot; for repeated ids, IndexOf gives only the first position.
                foreach (MatchBasic match in matchesToBeCreated)
                {
                    int index = requestedMatchIds.IndexOf(match.Id);
                    if (index >= 0 && index < matchesToNotify.Length)
                    {
                        matchesToNotify[index] = match;
                    }
                }

                // When the cache is shorter than startIndex, existing entries are copied and the
                // gap is padded with null. Example: 5 cached entries and startIndex 8 give nulls
                // at 5, 6 and 7, then the new matches from 8 on. Later cache-hit tests over that
                // gap fail.
                if (m_cachedFavoriteMatchList.Count < startIndex)
                {
                    List<MatchBasic> newCachedFavoriteMatchList = new List<MatchBasic>();
                    int i = 0;
                    for (; i < m_cachedFavoriteMatchList.Count; i++)
                    {
                        newCachedFavoriteMatchList.Add(m_cachedFavoriteMatchList[i]);
                    }
                    for (; i < startIndex; i++)
                    {
                        newCachedFavoriteMatchList.Add(null);
                    }
                    m_cachedFavoriteMatchList = newCachedFavoriteMatchList;
                    m_cachedFavoriteMatchList.AddRange(matchesToNotify);
                }
                else if (m_cachedFavoriteMatchList.Count == startIndex)
                {
                    // The cache ends exactly at startIndex, so the new matches simply extend it.
                    m_cachedFavoriteMatchList.AddRange(matchesToNotify);
                }
                else
                {
                    // Everything from startIndex on is dropped, including entries after endIndex.
                    // Example: 20 cached entries and range 5 to 9 remove 15 entries and add 5,
                    // leaving 10.
                    m_cachedFavoriteMatchList.RemoveRange((int)startIndex, (int)(m_cachedFavoriteMatchList.Count - startIndex));
                    m_cachedFavoriteMatchList.AddRange(matchesToNotify);
                }
                NotifyFavoriteMatchList(matchesToNotify, queryToken);
            }
        }


        /// <summary>
        /// Attaches the permanent handlers only when the client is created, so they are never
        /// attached twice.
        /// </summary>
        private WebServiceClient GetInnerWebServiceInstance()
        {
            if (m_webService == null)
            {
                m_webService = WebServiceClient.Create();
                
                m_webService.GetFavoriteMatchListCompleted += new EventHandler<AsyncCompletedEventArgs<DCPReference[]>>(WebService_GetFavoriteMatchListCompleted);
                m_webService.CountFavoriteMatchCompleted += new EventHandler<AsyncCompletedEventArgs<int>>(WebService_CountFavoriteMatchCompleted);
                m_webService.GetMatchInfoListFromIdCompleted += new EventHandler<AsyncCompletedEventArgs<MatchBasic[]>>(WebService_GetMatchInfoListFromIdCompleted);
            }
            return m_webService;
        }

        private void NotifyFavoriteCount(long matchCount, QueryToken queryToken)
        {
            // Notify Users
            if (PresenterItemMatchTotalCountRetrieved != null)
                PresenterItemMatchTotalCountRetrieved(matchCount, queryToken);
        }

        /// <summary>
        /// On the cache-hit path this runs inside lock(this), so listener code then executes while
        /// the retriever is locked.
        /// </summary>
        private void NotifyFavoriteMatchList(MatchBasic[] matchList, QueryToken queryToken)
        {
            if (PresenterItemMatchListRetrieved != null && matchList != null)
            {
                PresenterItemMatchListRetrieved(m_presenterDataGlobalCache.UpdateOrCreatePresenterItemMatchList(matchList), queryToken);
            }
        }

        private void NotifyFavoriteReferenceList(DCPReference[] dcpReferences, QueryToken queryToken)
        {
            if (FavoriteReferenceListRetrieved != null && dcpReferences != null)
                FavoriteReferenceListRetrieved(dcpReferences, queryToken);
        }

        /// <summary>
        /// The state order { userState, startIndex, endIndex } must match the reads in the detail
        /// completion handler.
        /// </summary>
        private void DoGetMatchInfoListFromIdAsync(string securityToken, long startIndex, long endIndex, object userState)
        {
            List<long> ids = RequestedMatchIdList(startIndex, endIndex);
            GetInnerWebServiceInstance().GetMatchInfoListFromIdAsync(ids.ToArray(), securityToken, new object[] { userState, startIndex, endIndex });  // increment cache here
        }

        /// <summary>
        /// Ids stop at the end of the reference cache. Example: with 4 cached references, range 2
        /// to 9 yields the ids at 2 and 3, and a startIndex of 4 or more yields an empty list.
        /// </summary>
        private List<long> RequestedMatchIdList(long startIndex, long endIndex)
        {
            List<long> list = new List<long>();
            for (long i = startIndex; i <= endIndex && i < m_cachedFavoriteReferenceList.Count; ++i)
            {
                list.Add(m_cachedFavoriteReferenceList.ElementAt((int)i).MatchId);
            }
            return list;
        }


        private void NotifyError(Exception exception)
        {
            // Notify PresenterItemMatchListDataRetrieverError handlers
            if (this.PresenterItemMatchListDataRetrieverError != null)
            {
                this.PresenterItemMatchListDataRetrieverError(exception);
            }
        }
    }

    /// <summary>
    /// Adds and removes documents to and from the user's favorites.
    /// </summary>
    public class FavoriteUpdater
    {
        private ISessionManager m_sessionManager;
        /// <summary>
        /// One client per updater, created with the object. Completion handlers are attached per
        /// call and detach themselves.
        /// </summary>
        private WebServiceClient m_service = WebServiceClient.Create();

        public FavoriteUpdater(ISessionManager sessionManager)
        {
            m_sessionManager = sessionManager;
        }

        /// <summary>
        /// Adds a document to the current user's favorites. See CanAddRemoveFavorite for valid arguments.
        /// </summary>
        public void AddDocumentToFavorite(IPresenterItemMatch presenterItemMatch)
        {
            // Throws for items that are neither web items nor synchronized ones, which also keeps
            // GetRemoteReferenceOf from reaching its null branch.
            if (!CanAddRemoveFavorite(presenterItemMatch))
                throw new InvalidOperationException("Can not add this item to user's favorites");

            // The handler only detaches itself, so the caller is not told whether the server call
            // succeeded.
            m_service.AddMatchToFavoriteCompleted += OnAddMatchToFavoriteCompleted;

            DCPReference remoteMatchReference = GetRemoteReferenceOf(presenterItemMatch);

            m_service.AddMatchToFavoriteAsync(
                remoteMatchReference.PoolId,
                remoteMatchReference.CollectionId,
                remoteMatchReference.MatchId,
                m_sessionManager.SecurityToken);
        }

        /// <summary>
        /// Removes a document from the current user's favorites.
        /// </summary>
        public void RemoveDocumentFromFavorite(IPresenterItemMatch presenterItemMatch)
        {
            if (!CanAddRemoveFavorite(presenterItemMatch))
                throw new InvalidOperationException("Can not remove this item from user's favorites");

            m_service.RemoveMatchFromFavoriteCompleted += OnRemoveMatchFromFavoriteCompleted;

            DCPReference remoteMatchReference = GetRemoteReferenceOf(presenterItemMatch);

            m_service.RemoveMatchFromFavoriteAsync(
                remoteMatchReference.PoolId,
                remoteMatchReference.CollectionId,
                remoteMatchReference.MatchId,
                m_sessionManager.SecurityToken);
        }

        /// <summary>
        /// Returns true if AddDocumentToFavorite or RemoveDocumentFromFavorite can be called on this item.
        /// </summary>
        public bool CanAddRemoveFavorite(IPresenterItemMatch presenterItemMatch)
        {
            // Web items always qualify. Other items qualify only when they implement
            // IPresenterItemSynchronization and report HasBeenSynchronized.
            if (presenterItemMatch.PresenterContext.IsWeb)
                return true;

            if (presenterItemMatch is IPresenterItemSynchronization
                && (presenterItemMatch as IPresenterItemSynchronization).HasBeenSynchronized)
                return true;

            return false;
        }

        /// <summary>
        /// Covers the same two cases as CanAddRemoveFavorite, except that a synchronization item
        /// returns its remote reference whether or not it has been synchronized.
        /// </summary>
        protected DCPReference GetRemoteReferenceOf(IPresenterItemMatch presenterItemMatch)
        {
            if (presenterItemMatch.PresenterContext.IsWeb)
                return presenterItemMatch.ContentReference;

            if (presenterItemMatch is IPresenterItemSynchronization)
                return (presenterItemMatch as IPresenterItemSynchronization).RemoteContentReference;

            return null;
        }

        /// <summary>
        /// Detaching on completion keeps repeated calls from stacking handlers on the shared
        /// client.
        /// </summary>
        private void OnAddMatchToFavoriteCompleted(object sender, AsyncCompletedEventArgs e)
        {
            m_service.AddMatchToFavoriteCompleted -= OnAddMatchToFavoriteCompleted;
        }

        private void OnRemoveMatchFromFavoriteCompleted(object sender, AsyncCompletedEventArgs e)
        {
            m_service.RemoveMatchFromFavoriteCompleted -= OnRemoveMatchFromFavoriteCompleted;
        }
    }
}
