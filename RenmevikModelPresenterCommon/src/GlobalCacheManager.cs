/*
 * Gives presenter items one shared cache and factory, and turns loads into events. Every public
 * Load goes straight to an abstract retrieve of the derived manager, always asking it to check
 * content access. The derived manager later calls the matching protected Notify method, which
 * raises the event. The events are shared by all callers, so each subscriber must compare the user
 * state it passed to pick out its own load, as PIPlaylistBase does with a private object.
 */
using System;
using System.Collections.Generic;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// The cache and item factory of a presenter context of the server's content, and the loads
    /// of its items: a load asks the derived manager to retrieve what is not retrieved yet, which
    /// reports back through the Notify* methods; those raise the matching Loaded or LoadError
    /// event with the caller's user state.
    /// </summary>
    public abstract class GlobalCacheManager : ICommonGlobalCacheManager
    {
        /// <summary>
        /// Set by the derived manager; this class only exposes it, through both
        /// PresenterItemFactory and CommonPresenterItemFactory.
        /// </summary>
        protected ICommonPresenterItemFactory m_presenterItemFactory;
        /// <summary>
        /// Also set by the derived manager; LoadMatch needs it set before the first call.
        /// </summary>
        protected ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;

        #region IGlobalCacheManager Members
        public ICommonPresenterDataGlobalCache PresenterDataGlobalCache
        {
            get { return m_presenterDataGlobalCache; }
        }

        public IPresenterItemFactory PresenterItemFactory
        {
            get { return m_presenterItemFactory; }
        }

        /// <summary>
        /// Raised with the loaded match and the caller's user state; one subscriber sees every
        /// caller's loads.
        /// </summary>
        public event MatchLoadedHandler MatchLoaded;
        public event MatchLoadErrorHandler MatchLoadError;

        /// <summary>
        /// The match of the reference, from the cache or created in it, with its scenes and
        /// segments; the content access is checked.
        /// </summary>
        public void LoadMatch(DCPReference matchReference, object userState)
        {
            // The as-cast gives null both when the cache returns nothing and when the item is not
            // a WebPresenter.PIMatch.
            WebPresenter.PIMatch piMatch = m_presenterDataGlobalCache.FindOrCreatePresenterItem(matchReference) as WebPresenter.PIMatch;
            if (piMatch == null)
            {
                // Raised synchronously, before LoadMatch returns, with a null match, so a caller
                // must subscribe to MatchLoadError before calling.
                NotifyMatchLoadError(null, userState, new PresenterModelException("No match of the server for " + matchReference));
                return;
            }
            // Content access is always checked on this path; the derived manager then raises
            // MatchLoaded or MatchLoadError.
            RetrieveMatchIfRequiredAndNotify(piMatch, userState, true);
        }
        #endregion

        public ICommonPresenterDataGlobalCache CommonPresenterDataGlobalCache
        {
            get { return m_presenterDataGlobalCache; }
        }

        public ICommonPresenterItemFactory CommonPresenterItemFactory
        {
            get { return m_presenterItemFactory; }
        }

        #region Loads of lists
        public event MatchListLoadedHandler MatchListLoaded;
        public event MatchListLoadErrorHandler MatchListLoadError;
        public event SceneListLoadedHandler SceneListLoaded;
        public event SceneListLoadErrorHandler SceneListLoadError;
        public event SegmentListLoadedHandler SegmentListLoaded;
        public event SegmentListLoadErrorHandler SegmentListLoadError;
        /// <summary>
        /// The avatar events use plain Action delegates: the first passes the loaded list with the
        /// user state, the second passes the user state with the exception.
        /// </summary>
        public event Action<List<AvatarInfo>, object> AvatarInfoListLoaded;
        public event Action<object, Exception> AvatarInfoListLoadError;

        /// <summary>
        /// Retrieves the data of the matches; MatchListLoaded or MatchListLoadError follows.
        /// </summary>
        public void LoadMatchList(List<WebPresenter.PIMatch> piMatches, object userState)
        {
            // Passes true for content access, as do the scene and segment loads below.
            RetrieveMatchListIfRequiredAndNotify(piMatches, userState, true);
        }

        public void LoadSceneList(List<WebPresenter.PIScene> piScenes, object userState)
        {
            RetrieveSceneListIfRequiredAndNotify(piScenes, userState, true);
        }

        public void LoadSegmentList(List<WebPresenter.PISegment> piSegments, object userState)
        {
            RetrieveSegmentListIfRequiredAndNotify(piSegments, userState, true);
        }
        #endregion

        #region Retrieves of the derived manager
        /// <summary>
        /// Each retrieve must end in the matching Notify call, loaded or error, with the same user
        /// state; otherwise a caller waiting on its state never hears back.
        /// </summary>
        protected abstract void RetrieveMatchIfRequiredAndNotify(WebPresenter.PIMatch piMatch, object userState, bool bCheckContentAccess);
        protected abstract void RetrieveMatchListIfRequiredAndNotify(List<WebPresenter.PIMatch> piMatchs, object userState, bool bCheckContentAccess);
        protected abstract void RetrieveSceneListIfRequiredAndNotify(List<WebPresenter.PIScene> piScenes, object userState, bool bCheckContentAccess);
        protected abstract void RetrieveSegmentListIfRequiredAndNotify(List<WebPresenter.PISegment> piSegments, object userState, bool bCheckContentAccess);
        protected abstract void RetrieveAvatarInfoList(List<long> userIdList, object userState);
        protected abstract void RetrieveTaggingTemplateIfRequiredAndNotify(PITaggingTemplate piTaggingTemplate, object userState, bool bCheckContentAccess);
        #endregion

        #region Notifications
        /// <summary>
        /// Each Notify copies the event's delegate to a local before testing it, so a handler
        /// removed between the test and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected void NotifyMatchLoaded(IPresenterItemMatch piMatch, object userState)
        {
            MatchLoadedHandler handler = MatchLoaded;
            if (handler != null)
            {
                handler(piMatch, userState);
            }
        }

        /// <summary>
        /// The match may be null; LoadMatch passes null when the reference does not give a server
        /// match.
        /// </summary>
        protected void NotifyMatchLoadError(IPresenterItemMatch piMatch, object userState, Exception exception)
        {
            MatchLoadErrorHandler handler = MatchLoadError;
            if (handler != null)
            {
                handler(piMatch, userState, exception);
            }
        }

        protected void NotifyMatchListLoaded(List<IPresenterItemMatch> presenterItemMatchList, object userState)
        {
            MatchListLoadedHandler handler = MatchListLoaded;
            if (handler != null)
            {
                handler(presenterItemMatchList, userState);
            }
        }

        /// <summary>
        /// List errors name a sender instead of an item.
        /// </summary>
        protected void NotifyMatchListLoadError(object sender, object userState, Exception exception)
        {
            MatchListLoadErrorHandler handler = MatchListLoadError;
            if (handler != null)
            {
                handler(sender, userState, exception);
            }
        }

        protected void NotifySceneListLoaded(List<IPresenterItemScene> presenterItemSceneList, object userState)
        {
            SceneListLoadedHandler handler = SceneListLoaded;
            if (handler != null)
            {
                handler(presenterItemSceneList, userState);
            }
        }

        protected void NotifySceneListLoadError(object sender, object userState, Exception exception)
        {
            SceneListLoadErrorHandler handler = SceneListLoadError;
            if (handler != null)
            {
                handler(sender, userState, exception);
            }
        }

        protected void NotifySegmentListLoaded(List<IPresenterItemSegment> presenterItemSegmentList, object userState)
        {
            SegmentListLoadedHandler handler = SegmentListLoaded;
            if (handler != null)
            {
                handler(presenterItemSegmentList, userState);
            }
        }

        protected void NotifySegmentListLoadError(object sender, object userState, Exception exception)
        {
            SegmentListLoadErrorHandler handler = SegmentListLoadError;
            if (handler != null)
            {
                handler(sender, userState, exception);
            }
        }

        /// <summary>
        /// Handlers run on whatever thread the derived manager calls from; nothing here marshals
        /// them.
        /// </summary>
        protected void NotifyAvatarInfoListLoaded(List<AvatarInfo> avatarInfoList, object userState)
        {
            Action<List<AvatarInfo>, object> handler = AvatarInfoListLoaded;
            if (handler != null)
            {
                handler(avatarInfoList, userState);
            }
        }

        protected void NotifyAvatarInfoListLoadError(object userState, Exception exception)
        {
            Action<object, Exception> handler = AvatarInfoListLoadError;
            if (handler != null)
            {
                handler(userState, exception);
            }
        }
        #endregion
    }
}
