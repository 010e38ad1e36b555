using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The segments of a SegmentListRetriever were refreshed from the web service.
    /// </summary>
    public delegate void SegmentListLoadedHandler(List<IPresenterItemSegment> piSegments, object userState);
}
