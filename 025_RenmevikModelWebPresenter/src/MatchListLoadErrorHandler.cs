using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// A MatchListRetriever failed; the matches and user state may be null.
    /// </summary>
    public delegate void MatchListLoadErrorHandler(List<IPresenterItemMatch> piMatchs, object userState, Exception exception);
}
