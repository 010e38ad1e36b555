using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with a page of segments that a retriever got.
    /// </summary>
    public delegate void PresenterItemSegmentListRetrievedHandler(IEnumerable<IPresenterItemSegment> presenterItemSegmentList, QueryToken queryToken);
}
