using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with the number of segments a query finds.
    /// </summary>
    public delegate void PresenterItemSegmentTotalCountRetrievedHandler(long presenterItemSegmentTotalCount, QueryToken queryToken);
}
