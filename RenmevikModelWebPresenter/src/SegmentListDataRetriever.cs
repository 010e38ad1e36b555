/*
 * Fetches pages of segments, their total count and per-segment keyword lists from a web service
 * for the presenter layer. The list and count methods follow a cache-then-server path: a lookup
 * under lock(this) in an optional RemoteContentListPageCache, then an async call on one lazily
 * created WebServiceClient, then a completion handler that stores the answer and raises an event.
 * List requests keep their start index and pool id in a QueryTokenStateListRetrievePool registered
 * in the queue until the response arrives. When the retriever is built without the internal cache,
 * every list and count request goes to the server and nothing is stored; keyword lists are never
 * cached.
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


namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Segment items it raises are tied to a pool id, taken from the location's ChannelId, which
    /// the global cache receives together with the items.
    /// </summary>
    public class SegmentListDataRetriever : IPresenterItemSegmentListDataRetriever, IDataRetrieverCache
    {
        /// <summary>
        /// Stays null when the retriever is built with withInternalCache false; every use below
        /// checks for null first.
        /// </summary>
        RemoteContentListPageCache<SegmentSearchInfo> m_remoteSegmentListPageCache = null;		// CACHE
        ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;
        QueryTokenStateQueue m_queryTokenStateQueue;
        /// <summary>
        /// Stays null until the first request, which creates it in GetInnerWebServiceInstance.
        /// </summary>
        Model.WebSession.WebServiceClient m_webService = null;

        #region Events

        // PresenterItemSegmentListRetrieved event
        public event PresenterItemSegmentListRetrievedHandler PresenterItemSegmentListRetrieved;
        // PresenterItemSegmentTotalCountRetrieved event
        public event PresenterItemSegmentTotalCountRetrievedHandler PresenterItemSegmentTotalCountRetrieved;


        # region Constructeur
        //constructor
        internal SegmentListDataRetriever (ICommonPresenterDataGlobalCache presenterDataGlobalCache, bool withInternalCache)
        {

            // A null cache would otherwise only fail later, inside NotifySegmentListRetrieved.
            if (presenterDataGlobalCache == null)
            {
                throw new ArgumentNullException ("Cannot create a SegmentListDataRetriever with null IpresenterDataGlobalCache");
            }

            m_presenterDataGlobalCache = presenterDataGlobalCache;
            // Without this flag, every cache check below falls through to a server call and every
            // cache update is skipped.
            if(withInternalCache) {
                m_remoteSegmentListPageCache = new RemoteContentListPageCache<SegmentSearchInfo>();      // CACHE
            }
            m_queryTokenStateQueue = new QueryTokenStateQueue ();
        }


        /// <summary>
        /// All four completion handlers are subscribed only when the client is created, so repeated
        /// calls reuse it without duplicate subscriptions.
        /// </summary>
        private WebServiceClient GetInnerWebServiceInstance ()
        {
            // instancie le handler à la demande
            if (m_webService == null)
            {
                m_webService = WebServiceClient.Create ();

                // subscribe to result
                m_webService.GetChannelSegmentInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<Renmevik.Library.Base.SegmentSearchInfo[]>> (OnGetSegmentListCompleted);
                m_webService.GetChannelSegmentInfoCountCompleted += new EventHandler<AsyncCompletedEventArgs<long>> (OnGetSegmentCountCompleted);
                m_webService.GetChannelSegmentInfoListPageCompleted += new EventHandler<AsyncCompletedEventArgs<SegmentSearchInfoListPage>> (OnGetSegmentListPageCompleted);
                m_webService.GetSegmentKeywordListWithIdListFromIdListCompleted += new EventHandler<AsyncCompletedEventArgs<KeywordListWithId[]>> (OnGetSegmentKeywordListWithIdListFromIdListCompleted);
            }

            return m_webService;
        }
        #endregion
        
        
        // PresenterItemSegmentListDataRetrieverError event
        public event DataAccessorErrorHandler PresenterItemSegmentListDataRetrieverError;


        /// <summary>
        /// Raises the count event only with a subscriber and a non-null count; a null count raises
        /// nothing.
        /// </summary>
        private void NotifySegmentCountProvided (long? segmentCount, QueryToken queryToken)
        {
            // Notify Retrieved (Total)
            if (PresenterItemSegmentTotalCountRetrieved != null && segmentCount.HasValue)
            {
                PresenterItemSegmentTotalCountRetrieved ((long)(segmentCount), queryToken);
            }
        }

        private void NotifySegmentCountProvidedForSharpKit (long segmentCount, QueryToken queryToken)
        {
            // Notify Retrieved (Total)
            if (PresenterItemSegmentTotalCountRetrieved != null)
            {
                PresenterItemSegmentTotalCountRetrieved (segmentCount, queryToken);
            }
        }

        /// <summary>
        /// The pool id is handed to the global cache together with the items; nothing is converted
        /// when there is no subscriber or the list is null.
        /// </summary>
        private void NotifySegmentListRetrieved (SegmentSearchInfo[] segmentList, long poolId, QueryToken queryToken)
        {
            if (PresenterItemSegmentListRetrieved != null && segmentList != null)
            {
                // create presenter item for each item in list, get the list
                IEnumerable<IPresenterItemSegment> presenterItemSegmentList = m_presenterDataGlobalCache.UpdateOrCreatePresenterItemSegmentList (segmentList, poolId);

                // notify to succeed
                PresenterItemSegmentListRetrieved (presenterItemSegmentList, queryToken);
            }
        }


        // Invoke GetSegmentInfoList

        public void RetrievePresenterItemSegmentList (ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken)
        {
            // Checked before the cache lookup, so a null locationManager throws even when the page
            // is cached.
            if (locationManager == null)
            {
                throw new ArgumentNullException ("Cannot RetrieveSegmentList with null locationManager in SegmentListDataRetriever");
            }

            // A cache hit is answered synchronously inside the lock, using the current ChannelId
            // as pool id and the caller's token unchanged; the server call on a miss happens after
            // the lock is released.
            bool shouldRequestServer = true;

			// CACHE
            lock (this)
            {
            	// If the cache has been initialized.
            	if( m_remoteSegmentListPageCache!=null &&  m_remoteSegmentListPageCache.HasCachedItemList (startIndex, endIndex)) {
                    // No need to call server now
                    shouldRequestServer = false;
                    // Notify segment list
                    NotifySegmentListRetrieved (m_remoteSegmentListPageCache.GetCachedItemList (startIndex, endIndex), locationManager.LocationContext.ChannelId, queryToken);
                }
            }

            // On a miss, the caller's token is wrapped into an internal token sent as the user
            // state, and the state registered under it brings back the start index and pool id.
            if (shouldRequestServer)
            {
                // create a QueryTokenState
                QueryTokenStateListRetrievePool queryTokenState = new QueryTokenStateListRetrievePool ();

                // build internal QueryToken
                QueryToken newQueryToken = queryTokenState.InitWithClientQueryToken (queryToken);

                // Set specific values into queryTokenState
                // parameters retrieved from queryTokenState.StartIndex when WebService response is received
                queryTokenState.StartIndex = startIndex;
                // The pool id is recorded at request time, so the answer is tied to the channel it
                // was asked for even if the location's channel changes before the response
                // arrives.
                queryTokenState.PoolId = locationManager.LocationContext.ChannelId;
                // Put queryTokenState into Queue. i.e. : register for UserState.
                m_queryTokenStateQueue.AddQueryTokenState (newQueryToken, queryTokenState);
                // make async web meth
                GetInnerWebServiceInstance ().GetChannelSegmentInfoListAsync (
                    locationManager.LocationContext.ChannelId,
                    locationManager.LocationContext.CollectionId,
                    searchContext,
                    startIndex,
                    endIndex,
                    sessionManager.SecurityToken,
                    newQueryToken
                );
            }
        }


        // Handle webservice response for GetChannelSegmentInfoList()
        void OnGetSegmentListCompleted (object sender, AsyncCompletedEventArgs<Renmevik.Library.Base.SegmentSearchInfo[]> e)
        {
            // Failures and null results go only to the error event, which carries no query token.
            Exception error = ErrorHelper.GetWCFClientResultException (e);

            // Check for result exception
            if (error != null)
            {
                NotifyPresenterItemSegmentListDataRetrieverError (new DataRetrieverException ("Cannot get segments list", error));
                return;

            }
            else if (e.Result == null)
            {
                NotifyPresenterItemSegmentListDataRetrieverError (new DataRetrieverException ("GetSegmentListCompleted() : result is null"));
                return;
            }

            // We can process the web service call result
            if (e.UserState is QueryToken)
            {
                // extract client query token
                var clientQueryToken = e.UserState as QueryToken;
                // get original queryTokenState with 1st associated parameter
                var queryTokenState = m_queryTokenStateQueue.GetQueryTokenState (clientQueryToken) as QueryTokenStateListRetrievePool;

                // A missing state, or a state of another type, drops the response. Each state this
                // class registers sets StartIndex, so the cast to long below gets a value.
                if (queryTokenState != null)
                {

                    // Notify presenter of segment list
                    HandleNewSegmentList (e.Result, (long)queryTokenState.StartIndex, queryTokenState.PoolId, queryTokenState.BuildClientQueryToken (clientQueryToken));
                }
            }
        }


        // Invoke GetSegmentInfoCount
        public void RetrievePresenterItemSegmentTotalCount (ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, QueryToken queryToken)
        {
            if (locationManager == null)
            {
                throw new ArgumentNullException ("Cannot RetrievePresenterItemSegmentTotalCount with null locationManager in SegmentListDataRetriever");
            }


            // Count requests keep no state in the queue; the caller's token is sent as the user
            // state and returned unchanged.
            bool shouldRequestServer = true;

			// CACHE
            lock (this)
            {
            	// If the cache has been initialized.
            	if(m_remoteSegmentListPageCache!=null && m_remoteSegmentListPageCache.HasCachedItemCount) {
                    // Only taken when the internal cache exists and already knows the count; the
                    // event is raised while the lock is held.
                    shouldRequestServer = false;
                    NotifySegmentCountProvided(m_remoteSegmentListPageCache.CachedItemCount, queryToken);
                }
            }

            if (shouldRequestServer)
            {
                // make async web meth call
                GetInnerWebServiceInstance ().GetChannelSegmentInfoCountAsync (
                    locationManager.LocationContext.ChannelId,
                    locationManager.LocationContext.CollectionId,
                    searchContext,
                    sessionManager.SecurityToken,
                    queryToken
                );
            }
        }


        // Handle webservice response for GetChannelSegmentInfoCount()
        void OnGetSegmentCountCompleted (object sender, AsyncCompletedEventArgs<long> e)
        {
            // The result is a long value, so only the error is checked, not a null result.
            Exception error = ErrorHelper.GetWCFClientResultException (e);

            // Check for result exception
            if (error != null)
            {
                NotifyPresenterItemSegmentListDataRetrieverError (new DataRetrieverException ("Cannot get segments count", error));
                return;
            }

            // We can process the web service call result
            if (e.UserState is QueryToken)
            {
                // extract client query token
                var clientQueryToken = e.UserState as QueryToken;

                // The count is stored whenever the internal cache exists, then raised with the
                // caller's original token.
                HandleNewSegmentCount (e.Result, clientQueryToken);
            }
        }


        // Invoke GetSegmentInfoListPage
        public void RetrievePresenterItemSegmentTotalCountAndList (ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken)
        {
            if (locationManager == null)
            {
                throw new ArgumentNullException ("Cannot RetrievePresenterItemSegmentTotalCountAndList with null locationManager in SegmentListDataRetriever");
            }

            bool shouldRequestServer = true;

			// CACHE
            lock (this)
            {
            	// If the cache has been initialized.
            	if(m_remoteSegmentListPageCache!=null && m_remoteSegmentListPageCache.HasCachedItemCount) {
                    // With a cached count, only the count is answered here and the list goes
                    // through RetrievePresenterItemSegmentList. That call re-enters lock(this) on
                    // the same thread, which C# Monitor locks allow, and it may still call the
                    // server for the page.
                    shouldRequestServer = false;
                    NotifySegmentCountProvided(m_remoteSegmentListPageCache.CachedItemCount, queryToken);
                    RetrievePresenterItemSegmentList (sessionManager, locationManager, searchContext, startIndex, endIndex, queryToken);
                }
            }

            // Without a cached count, a single GetChannelSegmentInfoListPage call fetches the
            // count and the page together.
            if (shouldRequestServer)
            {
                // create a QueryTokenState
                QueryTokenStateListRetrievePool queryTokenState = new QueryTokenStateListRetrievePool ();

                // build internal QueryToken
                QueryToken newQueryToken = queryTokenState.InitWithClientQueryToken (queryToken);

                // Set specific values into queryTokenState
                // parameters retrieved from queryTokenState.StartIndex when WebService response is received
                queryTokenState.StartIndex = startIndex;
                // Recorded now, for the same reason as in RetrievePresenterItemSegmentList.
                queryTokenState.PoolId = locationManager.LocationContext.ChannelId;
                // Put queryTokenState into Queue. i.e. : register for UserState.
                m_queryTokenStateQueue.AddQueryTokenState (newQueryToken, queryTokenState);
                // make async web meth        
                GetInnerWebServiceInstance ().GetChannelSegmentInfoListPageAsync (
                    locationManager.LocationContext.ChannelId,
                    locationManager.LocationContext.CollectionId,
                    searchContext,
                    startIndex,
                    endIndex,
                    sessionManager.SecurityToken,
                    newQueryToken
                );
            }
        }


        // Handle webservice response for GetSegmentInfoListPage()
        void OnGetSegmentListPageCompleted (object sender, AsyncCompletedEventArgs<SegmentSearchInfoListPage> e)
        {
            // An error or a null page result raises only the error event, so neither the count nor
            // the list is delivered.
            Exception error = ErrorHelper.GetWCFClientResultException (e);

            // Check for result exception
            if (error != null)
            {
                NotifyPresenterItemSegmentListDataRetrieverError (new DataRetrieverException ("Cannot get segments list page list", error));
                return;

            }
            else if (e.Result == null)
            {
                NotifyPresenterItemSegmentListDataRetrieverError (new DataRetrieverException ("OnGetSegmentListPageCompleted() : result is null"));
                return;
            }

            // We can process the web service call result
            if (e.UserState is QueryToken)
            {
                // extract client query token
                var clientQueryToken = e.UserState as QueryToken;
                // get original queryTokenState with 1st associated parameter
                var queryTokenState = m_queryTokenStateQueue.GetQueryTokenState (clientQueryToken) as QueryTokenStateListRetrievePool;

                if (queryTokenState != null)
                {
                    // One rebuilt client token is used for both notifications. The count is raised
                    // before the list, so subscribers know the total when the page arrives.
                    var newClientQueryToken = queryTokenState.BuildClientQueryToken (clientQueryToken);
                    // Notify presenter of new count
                    HandleNewSegmentCount (e.Result.TotalSegmentCount, newClientQueryToken);

                    // Notify presenter of segment list
                    HandleNewSegmentList (e.Result.SegmentList, (long)queryTokenState.StartIndex, queryTokenState.PoolId, newClientQueryToken);
                }
            }
        }


        /// <summary>
        /// Raised with only the exception, so listeners cannot tell which request failed.
        /// </summary>
        void NotifyPresenterItemSegmentListDataRetrieverError (System.Exception ex)
        {
            // Notify failure
            if (PresenterItemSegmentListDataRetrieverError != null)
            {
                PresenterItemSegmentListDataRetrieverError (ex);
            }
        }

        /// <summary>
        /// Does nothing when the retriever was built without the internal cache.
        /// </summary>
        public void ClearCache ()
        {
            lock (this)
            {
                // Clear cache
                if(m_remoteSegmentListPageCache!=null) {
                    m_remoteSegmentListPageCache.Clear();
                }
            }
        }

        /// <summary>
        /// Writes the count under the lock when the cache exists, then raises the event after the
        /// lock is released.
        /// </summary>
        void HandleNewSegmentCount (long newSegmentCount, QueryToken queryToken)
        {
            lock (this)
            {
                // CACHE
                // Update Cache
                if(m_remoteSegmentListPageCache!=null) {
                    m_remoteSegmentListPageCache.UpdateWithNewItemCount (newSegmentCount);
                }
            }
            // Notify presenter of new count
            NotifySegmentCountProvided (newSegmentCount, queryToken);
        }

        /// <summary>
        /// The cache receives the start index recorded at request time. The event is raised outside
        /// the lock with the pool id stored in the request's state.
        /// </summary>
        void HandleNewSegmentList (SegmentSearchInfo[] segmentList, long startIndex, long poolId, QueryToken queryToken)
        {
            lock (this)
            {
                // CACHE
                // Update Cache
                if(m_remoteSegmentListPageCache!=null) {
                    m_remoteSegmentListPageCache.UpdateWithNewItemList (segmentList, startIndex);
                }
            }
            // Notify segment list
            NotifySegmentListRetrieved (segmentList, poolId, queryToken);
        }

        // RetrieveSegmentsKeywordList
        public void RetrieveSegmentsKeywordList (ISessionManager sessionManager, long [] segmentIdList)
        {
            // Sends no query token, so the answer cannot be matched to a particular call; results
            // and failures arrive through the keyword events below, and sessionManager supplies
            // only the security token.
            GetInnerWebServiceInstance ().GetSegmentKeywordListWithIdListFromIdListAsync (segmentIdList, sessionManager.SecurityToken);
        }


        // Handle webservice response for GetKeywordListWithIdListFromIdList()
        void OnGetSegmentKeywordListWithIdListFromIdListCompleted (object sender, AsyncCompletedEventArgs<Renmevik.Library.Web.KeywordListWithId[]> e)
        {
            // Failures and null results go to SegmentsKeywordListRetrieverError, separate from the
            // list error event, with this retriever as the sender.
            Exception error = ErrorHelper.GetWCFClientResultException (e);
            
            // Check for result exception
            if (error != null)
            {

				if(SegmentsKeywordListRetrieverError!=null) {
					SegmentsKeywordListRetrieverError.Invoke(this, new  DataRetrieverException ("RetrieveSegmentsKeywordList exception", error));
				}
                return;

            } 
            else if (e.Result == null)
            {
				if(SegmentsKeywordListRetrieverError!=null) {
					SegmentsKeywordListRetrieverError.Invoke(this, new  DataRetrieverException ("RetrieveSegmentsKeywordList : result is null"));
				}
                return;
            }
            
			// The raw KeywordListWithId array is raised as received, without passing through the
			// presenter global cache or the page cache.
			if(SegmentsKeywordListRetrieved!=null) {
				SegmentsKeywordListRetrieved(this, e.Result);
          }
        }

        // SegmentsKeywordListRetrieved event
        public event SegmentsKeywordListRetrievedHandler SegmentsKeywordListRetrieved;
        // SegmentsKeywordListRetrieverError event
        public event SegmentsKeywordListRetrieverErrorHandler SegmentsKeywordListRetrieverError;

        #endregion

    }
}
