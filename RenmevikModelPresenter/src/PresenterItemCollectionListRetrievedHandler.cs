using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with the collections that a retriever got.
    /// </summary>
    public delegate void PresenterItemCollectionListRetrievedHandler(IEnumerable<IPresenterItemCollection> presenterItemCollectionList, QueryToken queryToken);
}
