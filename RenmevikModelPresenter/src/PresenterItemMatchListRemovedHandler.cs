using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when matches were taken out of a collection, with those left in no collection.
    /// </summary>
    public delegate void PresenterItemMatchListRemovedHandler(IEnumerable<IPresenterItemMatch> removedMatchList, IEnumerable<IPresenterItemMatch> orphanMatchList, QueryToken queryToken);
}
