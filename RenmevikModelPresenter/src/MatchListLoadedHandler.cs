using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with the matches a list retriever loaded.
    /// </summary>
    public delegate void MatchListLoadedHandler(List<IPresenterItemMatch> presenterItemMatchList, object userState);
}
