/*
 * Fetches pages of matches and their total count from a web service for the presenter layer,
 * answering from a local page cache when it can. Each public Retrieve method first checks the
 * RemoteContentListPageCache under lock(this). On a miss it starts an async call on a single,
 * lazily created WebServiceClient, and the matching On...Completed handler stores the answer and
 * raises a retrieved event or the error event. List requests register a
 * QueryTokenStateListRetrieve in the queue, so the response can recover its start index, cache
 * generation and the caller's token. ClearCache empties the cache and advances m_cacheGeneration,
 * so answers to requests already sent are still raised but no longer stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using static Renmevik.Library.Base.Document;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Implements both the match list retriever contract and IDataRetrieverCache, whose ClearCache
    /// lets the owner throw away stored pages and counts.
    /// </summary>
    public class MatchListDataRetriever : IPresenterItemMatchListDataRetriever, IDataRetrieverCache
    {
        /// <summary>
        /// Fed with received item lists together with their start index, and with total counts;
        /// every read and write of it in this class happens inside lock(this).
        /// </summary>
        RemoteContentListPageCache<MatchBasic> m_remoteMatchListPageCache;		// CACHE
        ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;
        QueryTokenStateQueue m_queryTokenStateQueue;
        int m_cacheGeneration;		// counts the cache's clears; a request remembers the one it was made under
        /// <summary>
        /// Stays null until the first request; GetInnerWebServiceInstance creates it then.
        /// </summary>
        Model.WebSession.WebServiceClient m_webService = null;

        #region Events

        // PresenterItemMatchListRetrieved event
        public event PresenterItemMatchListRetrievedHandler PresenterItemMatchListRetrieved;
        // PresenterItemMatchTotalCountRetrieved event
        public event PresenterItemMatchTotalCountRetrievedHandler PresenterItemMatchTotalCountRetrieved;

        #endregion


        /// Constructor
        internal MatchListDataRetriever (ICommonPresenterDataGlobalCache presenterDataGlobalCache)
        {
            // A null cache would otherwise only fail later, when NotifyMatchListRetrieved calls
            // UpdateOrCreatePresenterItemMatchList on it.
            if (presenterDataGlobalCache == null)
            {
                throw new ArgumentNullException ("Cannot create a MatchListDataRetriever with null IpresenterDataGlobalCache");
            }

            m_presenterDataGlobalCache = presenterDataGlobalCache;
            // CACHE
            m_remoteMatchListPageCache = new RemoteContentListPageCache<MatchBasic> ();
            m_queryTokenStateQueue = new QueryTokenStateQueue ();
        }


        /// <summary>
        /// The completion handlers are attached only when the client is created, so later calls
        /// reuse it without subscribing the same handler twice and each response reaches its
        /// handler once.
        /// </summary>
        private WebServiceClient GetInnerWebServiceInstance ()
        {
            if (m_webService == null)
            {
                m_webService = WebServiceClient.Create ();

                // subscribe to result
                m_webService.GetMatchInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<Renmevik.Library.Base.MatchBasic[]>> (OnGetMatchListCompleted);
                m_webService.GetMatchInfoCountCompleted += new EventHandler<AsyncCompletedEventArgs<long>> (OnGetMatchCountCompleted);
                m_webService.GetMatchInfoListPageCompleted += new EventHandler<AsyncCompletedEventArgs<MatchBasicListPage>> (OnGetMatchListPageCompleted);
            }

            return m_webService;
        }
        
        
        // PresenterItemMatchListDataRetrieverError event
        public event DataAccessorErrorHandler PresenterItemMatchListDataRetrieverError;


        /// <summary>
        /// Raises the total count event only when there is a subscriber and the count has a value;
        /// a null count is dropped without any event.
        /// </summary>
        private void NotifyMatchCountProvided (long? matchCount, QueryToken queryToken)
        {
            // Notify Retrieved (Total)
            if (PresenterItemMatchTotalCountRetrieved != null && matchCount.HasValue)
            {
                PresenterItemMatchTotalCountRetrieved ((long)(matchCount), queryToken);
            }
        }


        /// <summary>
        /// Converts the raw MatchBasic items into presenter items through the global cache, which
        /// updates or creates them, then raises the list event with the given token; nothing is
        /// converted when there is no subscriber or the list is null.
        /// </summary>
        private void NotifyMatchListRetrieved (MatchBasic[] matchList, QueryToken queryToken)
        {
            if (PresenterItemMatchListRetrieved != null && matchList != null)
            {
                // create presenter item for each item in list, get the list
                IEnumerable<IPresenterItemMatch> presenterItemMatchList = m_presenterDataGlobalCache.UpdateOrCreatePresenterItemMatchList((IEnumerable<MatchBasic>)matchList);
             
                // notify to succeed
                PresenterItemMatchListRetrieved (presenterItemMatchList, queryToken);
            }
        }


        // Invoke GetMatchInfoList
        public void RetrievePresenterItemMatchList (ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, KindEnum? documentKind)
        {
            // Checked before the cache lookup, so a null locationManager throws even when the
            // requested page is already cached.
            if (locationManager == null)
            {
                throw new ArgumentNullException ("Cannot RetrieveMatchList with null locationManager in MatchListDataRetriever");
            }

            // Decided inside the lock, but the server call itself is made after the lock is
            // released.
            bool shouldRequestServer = true;

			// CACHE
            lock (this)
            {
                // A hit is answered synchronously: subscribers run inside the lock and before this
                // method returns, and they receive the caller's own token unchanged.
                if (m_remoteMatchListPageCache.HasCachedItemList (startIndex, endIndex))
                {
                    // No need to call server now
                    shouldRequestServer = false;
                    // Notify match list
                    NotifyMatchListRetrieved (m_remoteMatchListPageCache.GetCachedItemList (startIndex, endIndex), queryToken);
                }
            }

            // On a miss, a QueryTokenStateListRetrieve wraps the caller's token into an internal
            // one that travels as the call's user state. The state is registered in the queue
            // under that internal token and carries the start index and cache generation back to
            // OnGetMatchListCompleted.
            if (shouldRequestServer)
            {
                // create a QueryTokenState
                QueryTokenStateListRetrieve queryTokenState = new QueryTokenStateListRetrieve ();

                // build internal QueryToken
                QueryToken newQueryToken = queryTokenState.InitWithClientQueryToken (queryToken);

                // Set specific values into queryTokenState
                // parameters retrieved from queryTokenState.StartIndex when WebService response is received
                queryTokenState.StartIndex = startIndex;
                // Records the generation now. For example, if the request is made at generation 0
                // and ClearCache raises it to 1 before the answer arrives, the handler compares 0
                // with 1 and raises the list without storing it.
                queryTokenState.CacheGeneration = m_cacheGeneration;
                // Put queryTokenState into Queue. i.e. : register for UserState.
                m_queryTokenStateQueue.AddQueryTokenState (newQueryToken, queryTokenState);

                // make async web meth
                GetInnerWebServiceInstance ().GetMatchInfoListAsync (
                    locationManager.LocationContext.ChannelId,
                    locationManager.LocationContext.CollectionId,
                    searchContext,
                    startIndex,
                    endIndex,
                    sessionManager.SecurityToken,
                    newQueryToken,
                    documentKind
                );
            }
        }


        // PresenterItemMatchRetrieved event
        public event PresenterItemMatchRetrievedHandler PresenterItemMatchRetrieved;


        // RetrieveMostRecentPresenterItemMatch
        public void RetrieveMostRecentPresenterItemMatch (ISessionManager sessionManager, ILocationManager locationManager, QueryToken queryToken)
        {
            // Notify failures to always
            PresenterItemMatchRetrieved.Invoke (null, null);
        }


        // Handle webservice response for GetMatchInfoList()
        void OnGetMatchListCompleted (object sender, AsyncCompletedEventArgs<Renmevik.Library.Base.MatchBasic[]> e)
        {

            // Failures and null results go only to the error event, which carries no query token,
            // so the requester gets no list event for this call.
            Exception error = ErrorHelper.GetWCFClientResultException (e);
            
            // Check for result exception
            if (error != null)
            {
                NotifyPresenterItemMatchListDataRetrieverError (new DataRetrieverException ("Cannot get matches list", error));
                return;

            } else if (e.Result == null)
            {
                NotifyPresenterItemMatchListDataRetrieverError (new DataRetrieverException ("GetMatchListCompleted() : result is null"));
                return;
            }

            // We can process the web service call result
            if (e.UserState is QueryToken)
            {
                // The user state is the internal token created when the request was sent, and the
                // queue maps it back to the state registered at that time.
                var clientQueryToken = e.UserState as QueryToken;
                var queryTokenState = m_queryTokenStateQueue.GetQueryTokenState (clientQueryToken) as QueryTokenStateListRetrieve;

                // An unknown token, or a state of another type, gives null here and the response
                // is dropped. Otherwise BuildClientQueryToken restores the caller's token so
                // listeners can match the answer to their request.
                if (queryTokenState != null)
                {

                    // Notify presenter of match list
                    HandleNewMatchList (e.Result, queryTokenState.StartIndex.Value, queryTokenState.BuildClientQueryToken (clientQueryToken), queryTokenState.CacheGeneration == m_cacheGeneration);
                }
            }
        }


        // Invoke GetMatchInfoCount
        public void RetrievePresenterItemMatchTotalCount (ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, QueryToken queryToken)
        {
            if (locationManager == null)
            {
                throw new ArgumentNullException ("Cannot RetrieveMatchTotalCount with null locationManager in MatchListDataRetriever");
            }

            // Count requests register no query token state, because they need neither a start
            // index nor a generation.
            bool shouldRequestServer = true;

            // CACHE
            lock (this)
            {
                // If the total count is already known
                if(m_remoteMatchListPageCache.HasCachedItemCount) {
                    shouldRequestServer = false;
                    // Answered from the cache synchronously, while the lock is held.
                    NotifyMatchCountProvided(m_remoteMatchListPageCache.CachedItemCount, queryToken);
                }
            }

            // The caller's token itself is sent as the user state and comes back unchanged in
            // OnGetMatchCountCompleted.
            if (shouldRequestServer)
            {
                // make async web meth call
                GetInnerWebServiceInstance ().GetMatchInfoCountAsync (
                    locationManager.LocationContext.ChannelId,
                    locationManager.LocationContext.CollectionId,
                    searchContext,
                    sessionManager.SecurityToken,
                    queryToken
                );
            }
        }


        // Handle webservice response for GetMatchInfoCount()
        void OnGetMatchCountCompleted (object sender, AsyncCompletedEventArgs<long> e)
        {
            // The result is a long value, so only the error is checked here, not a null result.
            Exception error = ErrorHelper.GetWCFClientResultException (e);

            // Check for result exception
            if (error != null)
            {
                NotifyPresenterItemMatchListDataRetrieverError (new DataRetrieverException ("Cannot get matches count", error));
                return;
            }

            // We can process the web service call result
            if (e.UserState is QueryToken)
            {
                // extract client query token
                var clientQueryToken = e.UserState as QueryToken;

                // Relies on the default updateCache of true, so a count-only answer is stored
                // whatever the generation was when it was requested.
                HandleNewMatchCount (e.Result, clientQueryToken);
            }
        }


        // Invoke GetMatchInfoListPage
        public void RetrievePresenterItemMatchTotalCountAndList (ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, KindEnum? documentKind)
        {
            if (locationManager == null)
            {
                throw new ArgumentNullException ("Cannot RetrieveMatchTotalCountAndList with null locationManager in MatchListDataRetriever");
            }

            bool shouldRequestServer = true;

       		// CACHE
            lock (this)
            {
                // If the total count is already known
                if(m_remoteMatchListPageCache.HasCachedItemCount) {
                    // With a cached count, only the count is answered here. The list goes through
                    // RetrievePresenterItemMatchList, which may still hit the page cache or call
                    // GetMatchInfoList. That call re-enters lock(this) on the same thread, which
                    // C# Monitor locks allow.
                    shouldRequestServer = false;
                    NotifyMatchCountProvided(m_remoteMatchListPageCache.CachedItemCount, queryToken);
                    RetrievePresenterItemMatchList (sessionManager, locationManager, searchContext, startIndex, endIndex, queryToken, documentKind);
                }
            }

            // Without a cached count, one GetMatchInfoListPage call fetches the count and the page
            // together, even if the page alone is already cached.
            if (shouldRequestServer)
            {
                // create a QueryTokenState
                QueryTokenStateListRetrieve queryTokenState = new QueryTokenStateListRetrieve ();

                // build internal QueryToken
                QueryToken newQueryToken = queryTokenState.InitWithClientQueryToken (queryToken);

                // Set specific values into queryTokenState
                // parameters retrieved from queryTokenState.StartIndex when WebService response is received
                queryTokenState.StartIndex = startIndex;
                // Captured for the same generation check as in RetrievePresenterItemMatchList, now
                // covering both the count and the list of the answer.
                queryTokenState.CacheGeneration = m_cacheGeneration;
                // Put queryTokenState into Queue. i.e. : register for UserState.
                m_queryTokenStateQueue.AddQueryTokenState (newQueryToken, queryTokenState);
                
                // make async web meth
                GetInnerWebServiceInstance ().GetMatchInfoListPageAsync (
                    locationManager.LocationContext.ChannelId,
                    locationManager.LocationContext.CollectionId,
                    searchContext,
                    startIndex,
                    endIndex,
                    sessionManager.SecurityToken,
                    newQueryToken,
                    documentKind
                );
            }
        }


        // Handle webservice response for GetMatchInfoListPage()
        void OnGetMatchListPageCompleted (object sender, AsyncCompletedEventArgs <MatchBasicListPage> e) 
        {
            // An error or a null page result raises only the error event, so neither the count nor
            // the list is delivered.
            Exception error = ErrorHelper.GetWCFClientResultException (e);
 
            // Check for result exception
            if (error != null) 
            {
                NotifyPresenterItemMatchListDataRetrieverError (new DataRetrieverException ("Cannot get matches list page list", error));
                return;
         
            } else if (e.Result == null)
            {
                NotifyPresenterItemMatchListDataRetrieverError (new DataRetrieverException ("GetMatchListPageCompleted() : result is null"));
                return;
            }

            // We can process the web service call result
            if (e.UserState is QueryToken)
            {
                // extract client query token
                var clientQueryToken = e.UserState as QueryToken;

                // get original queryTokenState with 1st associated parameter
                var queryTokenState = m_queryTokenStateQueue.GetQueryTokenState (clientQueryToken) as QueryTokenStateListRetrieve;

                if (queryTokenState != null)
                {
                    // One rebuilt client token is shared by both notifications, so listeners see
                    // the same token for the count and for the list.
                    var newClientQueryToken = queryTokenState.BuildClientQueryToken (clientQueryToken);
                    // Notify presenter of new count
                    bool isCurrent = queryTokenState.CacheGeneration == m_cacheGeneration;
                    // The count is handled before the list, so subscribers always receive the
                    // total first; both use the same isCurrent to decide whether to store.
                    HandleNewMatchCount (e.Result.TotalMatchCount, newClientQueryToken, isCurrent);
                    // Notify presenter of match list
                    HandleNewMatchList (e.Result.MatchList, queryTokenState.StartIndex.Value, newClientQueryToken, isCurrent);
                }
            }
        }


        /// <summary>
        /// Error events carry only the exception, not the query token, so listeners cannot tell
        /// which request failed.
        /// </summary>
        void NotifyPresenterItemMatchListDataRetrieverError (System.Exception ex)
        {
            // Notify failure
            if (PresenterItemMatchListDataRetrieverError != null)
            {
                PresenterItemMatchListDataRetrieverError (ex);
            }
        }

        /// <summary>
        /// Clears stored pages and count. Requests already sent keep their old generation, so their
        /// answers are still raised to subscribers but not written back.
        /// </summary>
        public void ClearCache ()
        {
            lock (this)
            {               
                // Clear cache
                m_remoteMatchListPageCache.Clear ();
                // Answers to the requests made before do not fill it again.
                m_cacheGeneration++;
            }
        }

        /// <summary>
        /// Stores the count, when asked, under the lock, but raises the event after the lock is
        /// released, so subscribers run without holding it.
        /// </summary>
        void HandleNewMatchCount (long newMatchCount, QueryToken queryToken, bool updateCache = true) 
        {
            lock (this)
            {
                // CACHE
                // Update Cache
                if (updateCache)
                    m_remoteMatchListPageCache.UpdateWithNewItemCount (newMatchCount);
            }
            // Notify presenter of new count
            NotifyMatchCountProvided (newMatchCount, queryToken);
        }

        /// <summary>
        /// The start index passed to the cache is the one recorded when the request was sent, not
        /// taken from the response. The cache is written under the lock, and the event is raised
        /// after the lock is released.
        /// </summary>
        void HandleNewMatchList (MatchBasic[] matchList, long startIndex, QueryToken queryToken, bool updateCache) 
        {
            lock (this)
            {
                // CACHE
                // Update Cache
                if (updateCache)
                    m_remoteMatchListPageCache.UpdateWithNewItemList (matchList, startIndex);
            }
            // Notify match list
            NotifyMatchListRetrieved (matchList, queryToken);
        }
    }
}
