using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when matches were promoted (or no longer promoted) in a collection.
    /// </summary>
    public delegate void PresenterItemMatchListPromotedHandler(IEnumerable<IPresenterItemMatch> promotedMatchList, bool promoted, QueryToken queryToken);
}
