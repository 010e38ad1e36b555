using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with the segments a list retriever loaded.
    /// </summary>
    public delegate void SegmentListLoadedHandler(List<IPresenterItemSegment> presenterItemSegmentList, object userState);
}
