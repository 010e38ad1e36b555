using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with the number of matches a query finds.
    /// </summary>
    public delegate void PresenterItemMatchTotalCountRetrievedHandler(long presenterItemMatchTotalCount, QueryToken queryToken);
}
