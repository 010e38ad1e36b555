/*
 * Supplies the web-service side of the presenter global cache. Each retrieval override either
 * reports an already loaded item at once or builds a one-shot retriever object for the requested
 * items, subscribes its completion and error events to the inherited notify methods, and starts
 * it. Both constructors fill the inherited m_presenterItemFactory and m_presenterDataGlobalCache
 * fields. The data cache is built from that factory and from the session manager of the presenter
 * context, and the same session manager later supplies the security token sent with every request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

using Renmevik.Model.WebSession;
using Renmevik.Library.Base;
using Renmevik.Library.Web;

using Renmevik.Model.Session;

using Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.WebPresenter
{
	public class GlobalCacheManager : Renmevik.Model.PresenterCommon.GlobalCacheManager
	{
        /// <summary>
        /// Held for the lifetime of the manager; its SessionManager provides both the session
        /// handed to the data cache and the security token sent with each retrieval.
        /// </summary>
        private IPresenterContext m_presenterContext;

        /// <summary>
        /// Uses the caller's item factory as is. The factory is assigned before the data cache is
        /// created because the cache constructor receives it.
        /// </summary>
        public GlobalCacheManager(IPresenterContext presenterContext, ICommonPresenterItemFactory presenterItemFactory)
		{
			m_presenterContext = presenterContext;

			m_presenterItemFactory = presenterItemFactory;
			m_presenterDataGlobalCache = new PresenterDataGlobalCache(m_presenterContext.SessionManager, m_presenterItemFactory);
		}

        /// <summary>
        /// Builds its own PresenterItemFactory from the extension factory, the presenter context
        /// and the configuration, then creates the data cache from it, in the same order as the
        /// other constructor.
        /// </summary>
        public GlobalCacheManager(IPresenterContext presenterContext, IPresenterItemExtensionFactory presenterItemExtensionFactory, PresenterItemFactoryConfiguration presenterItemFactoryConfiguration)
        {
            m_presenterContext = presenterContext;

			m_presenterItemFactory = new PresenterItemFactory(presenterItemExtensionFactory, presenterContext, presenterItemFactoryConfiguration);
			m_presenterDataGlobalCache = new PresenterDataGlobalCache(m_presenterContext.SessionManager, m_presenterItemFactory);
        }

        #region Retrieve
        /// <summary>
        /// Avoids a service call when the match already holds its data: a retrieved match is
        /// reported at once through NotifyMatchLoaded. Otherwise a MatchDataRetriever loads it and
        /// the outcome arrives through the two handlers below. Both handlers are attached before
        /// RetrieveData starts, so no completion raised during or after that call is lost.
        /// </summary>
        protected override void RetrieveMatchIfRequiredAndNotify(PIMatch piMatch, object userState, bool bCheckContentAccess)
        {
            if (!piMatch.IsRetrieved)
            {
                MatchDataRetriever matchDataRetriever = new MatchDataRetriever(piMatch, m_presenterContext.SessionManager.SecurityToken, m_presenterDataGlobalCache, m_presenterContext, userState);
                matchDataRetriever.Finished += new MatchDataRetrieverFinishedHandler(matchDataRetriever_Finished);
                matchDataRetriever.Error += new MatchDataRetrieverErrorHandler(matchDataRetriever_Error);
                matchDataRetriever.RetrieveData(false, bCheckContentAccess);
            }
            else
            {
                NotifyMatchLoaded(piMatch, userState);
            }
        }

        /// <summary>
        /// Forwards a finished load to the base notification only when the item is the concrete
        /// PIMatch type; any other IPresenterItemMatch is dropped without notice.
        /// </summary>
        void matchDataRetriever_Finished(IPresenterItemMatch piMatch, object userState)
        {
            PIMatch pIMatch = piMatch as PIMatch;
            if (pIMatch != null)
            {
                NotifyMatchLoaded(pIMatch, userState);
            }
        }

        /// <summary>
        /// Same cast rule as the finished handler: an error for an item that is not a PIMatch
        /// raises no notification.
        /// </summary>
        void matchDataRetriever_Error(IPresenterItemMatch piMatch, object userState, Exception exception)
        {
            PIMatch pIMatch = piMatch as PIMatch;
            if (pIMatch != null)
            {
                NotifyMatchLoadError(pIMatch, userState, exception);
            }
        }

        /// <summary>
        /// Unlike the single-match path there is no IsRetrieved check here, so every match in the
        /// list is sent to the service. The retriever's events feed the inherited notify methods
        /// directly. A new retriever is built per call because each instance may run only once.
        /// </summary>
        protected override void RetrieveMatchListIfRequiredAndNotify(List<PIMatch> piMatchs, object userState, bool bCheckContentAccess)
        {
            MatchListRetriever matchListRetriever = new MatchListRetriever(m_presenterContext, piMatchs, userState);
            matchListRetriever.MatchListLoaded += new MatchListLoadedHandler(NotifyMatchListLoaded);
            matchListRetriever.MatchListLoadError += new MatchListLoadErrorHandler(NotifyMatchListLoadError);
            matchListRetriever.RetrieveMatchList();
        }

        /// <summary>
        /// Starts the basic and the extended scene requests back to back without waiting between
        /// them. The retriever raises SceneListLoaded or SceneListLoadError only after both replies
        /// have arrived.
        /// </summary>
        protected override void RetrieveSceneListIfRequiredAndNotify(List<PIScene> piScenes, object userState, bool bCheckContentAccess)
        {
            SceneListRetriever sceneListRetriever = new SceneListRetriever(m_presenterContext, piScenes, userState);
            sceneListRetriever.SceneListLoaded += new SceneListLoadedHandler(NotifySceneListLoaded);
            sceneListRetriever.SceneListLoadError += new SceneListLoadErrorHandler(NotifySceneListLoadError);
            sceneListRetriever.RetrieveSceneBasicList();
			sceneListRetriever.RetrieveSceneExtendedList();
        }

        protected override void RetrieveSegmentListIfRequiredAndNotify(List<PISegment> piSegments, object userState, bool bCheckContentAccess)
        {
			SegmentListRetriever segmentListRetriever = new SegmentListRetriever(m_presenterContext, piSegments, userState);
			segmentListRetriever.SegmentListLoaded += new SegmentListLoadedHandler(NotifySegmentListLoaded);
			segmentListRetriever.SegmentListLoadError += new SegmentListLoadErrorHandler(NotifySegmentListLoadError);
			segmentListRetriever.RetrieveSegmentList();
        }

        protected override void RetrieveAvatarInfoList(List<long> userIdList, object userState)
        {
            throw new NotImplementedException("RetrieveAvatarInfoList");
        }

        private void Service_GetAvatarInfoListCompleted(object sender, AsyncCompletedEventArgs<AvatarInfo[]> e)
        {
            Exception exception = ErrorHelper.ValidateDataServiceWCFClientResult(e);
            if (exception == null)
            {
                if (e.Result == null)
                {
                    exception = new DataRetrieverException("GlobalCacheManager.Service_GetAvatarInfoListCompleted() avatarInfoList is null");
                }
            }
            if (exception == null)
            {
                List<AvatarInfo> avatarInfoList = new List<AvatarInfo>(e.Result);
                NotifyAvatarInfoListLoaded(avatarInfoList, null);
            }
            else
            {
                NotifyAvatarInfoListLoadError(null, exception);
            }

        }

        protected override void RetrieveTaggingTemplateIfRequiredAndNotify(PITaggingTemplate piTaggingTemplate, object userState, bool bCheckContentAccess)
        {
            throw new NotImplementedException();
        }
        #endregion

    }
}
