using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A match asked for with IGlobalCacheManager.LoadMatch could not be loaded.
    /// </summary>
    public delegate void MatchLoadErrorHandler(IPresenterItemMatch presenterItemMatch, object userState, Exception exception);
}
