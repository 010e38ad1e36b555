using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a match list could not be loaded.
    /// </summary>
    public delegate void MatchListLoadErrorHandler(object sender, object userState, Exception exception);
}
