using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The matches of a MatchListRetriever were refreshed from the web service.
    /// </summary>
    public delegate void MatchListLoadedHandler(List<IPresenterItemMatch> piMatchs, object userState);
}
