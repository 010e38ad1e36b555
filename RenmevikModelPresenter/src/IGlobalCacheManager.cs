using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Holds the global caches of presenter items.
    /// </summary>
    public interface IGlobalCacheManager
    {
        Renmevik.Model.PresenterCommon.ICommonPresenterDataGlobalCache PresenterDataGlobalCache { get; }
        IPresenterItemFactory PresenterItemFactory { get; }

        event MatchLoadedHandler MatchLoaded;
        event MatchLoadErrorHandler MatchLoadError;

        /// <summary>
        /// Loads the match of the reference with its scenes and segments (from the cache when
        /// they are there) and raises MatchLoaded, or MatchLoadError, with the user state.
        /// </summary>
        void LoadMatch(DCPReference matchReference, object userState);
    }
}
