using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a segment list could not be loaded.
    /// </summary>
    public delegate void SegmentListLoadErrorHandler(object sender, object userState, Exception exception);
}
