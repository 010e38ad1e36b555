using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// A MatchDataRetriever could not retrieve its match.
    /// </summary>
    public delegate void MatchDataRetrieverErrorHandler(IPresenterItemMatch piMatch, object userState, Exception exception);
}
