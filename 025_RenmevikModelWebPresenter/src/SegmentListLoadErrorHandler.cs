using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// A SegmentListRetriever failed; the segments and user state may be null.
    /// </summary>
    public delegate void SegmentListLoadErrorHandler(List<IPresenterItemSegment> piSegments, object userState, Exception exception);
}
