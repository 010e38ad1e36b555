using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when the data of a match could not be retrieved.
    /// </summary>
    public delegate void MatchDataRetrieverErrorHandler(IPresenterItemMatch presenterItemMatch, object userState, Exception exception);
}
