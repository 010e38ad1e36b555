using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when matches were deleted from their pool, with those that could not be.
    /// </summary>
    public delegate void PresenterItemMatchListDeletedHandler(IEnumerable<IPresenterItemMatch> deletedMatchList, IEnumerable<IPresenterItemMatch> notDeletedMatchList, QueryToken queryToken);
}
