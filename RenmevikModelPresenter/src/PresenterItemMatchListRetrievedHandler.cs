using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with a page of matches that a retriever got.
    /// </summary>
    public delegate void PresenterItemMatchListRetrievedHandler(IEnumerable<IPresenterItemMatch> presenterItemMatchList, QueryToken queryToken);
}
