using System;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// The cache and the item factory of the local presenter context.
    /// </summary>
    public class GlobalCacheManager : IGlobalCacheManager
    {
        public GlobalCacheManager(IPresenterContext presenterContext)
        {
            PresenterItemFactory local = new PresenterItemFactory(presenterContext);
            PresenterItemFactory = local;
            PresenterDataGlobalCache = new PresenterDataGlobalCache(local);
        }

        public ICommonPresenterDataGlobalCache PresenterDataGlobalCache { get; private set; }

        public IPresenterItemFactory PresenterItemFactory { get; private set; }

        public event MatchLoadedHandler MatchLoaded;
        public event MatchLoadErrorHandler MatchLoadError;

        /// <summary>
        /// A local match is read from the store at once: MatchLoaded (or MatchLoadError when the
        /// store has no such match) is raised before this returns.
        /// </summary>
        public void LoadMatch(DCPReference matchReference, object userState)
        {
            IPresenterItemMatch match = null;
            Exception error = null;
            try
            {
                match = PresenterDataGlobalCache.FindOrCreatePresenterItem(matchReference) as IPresenterItemMatch;
                if (match == null)
                {
                    error = new PresenterModelException("No local match " + matchReference);
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            if (error == null)
            {
                if (MatchLoaded != null)
                {
                    MatchLoaded(match, userState);
                }
            }
            else if (MatchLoadError != null)
            {
                MatchLoadError(match, userState, error);
            }
        }
    }
}
