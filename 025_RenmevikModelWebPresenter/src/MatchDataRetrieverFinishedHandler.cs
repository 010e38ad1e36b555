using System;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// A MatchDataRetriever has retrieved its match with its scenes and segments.
    /// </summary>
    public delegate void MatchDataRetrieverFinishedHandler(IPresenterItemMatch piMatch, object userState);
}
