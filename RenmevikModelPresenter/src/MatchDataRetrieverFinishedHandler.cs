using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when the data of a match (scenes, segments, ...) are retrieved.
    /// </summary>
    public delegate void MatchDataRetrieverFinishedHandler(IPresenterItemMatch presenterItemMatch, object userState);
}
