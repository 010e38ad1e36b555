/*
 * Declares the updater that changes lists of matches: deleting them from their pool, removing them
 * from a collection, or setting their promoted state in a collection through the promoted flag.
 * Each call takes an edition context and a query token and returns nothing. Its outcome arrives
 * through the matching event, and failures through PresenterItemMatchListDataUpdaterError.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Changes lists of matches where they are kept: deletes them, takes them out of a collection, promotes them.
    /// </summary>
    public interface IPresenterItemMatchListDataUpdater
    {
        event DataAccessorErrorHandler PresenterItemMatchListDataUpdaterError;
        event PresenterItemMatchListDeletedHandler PresenterItemMatchListDeletedFromPool;
        event PresenterItemMatchListRemovedHandler PresenterItemMatchListRemovedFromCollection;
        event PresenterItemMatchListPromotedHandler PresenterItemMatchListPromotedInCollection;

        void DeleteMatchesFromPool(Renmevik.Library.Web.EditionContext editionContext, IEnumerable<IPresenterItemMatch> matchList, QueryToken queryToken);
        void RemoveMatchesFromCollection(Renmevik.Library.Web.EditionContext editionContext, IEnumerable<IPresenterItemMatch> matchList, QueryToken queryToken);
        void PromoteMatchesInCollection(Renmevik.Library.Web.EditionContext editionContext, IEnumerable<IPresenterItemMatch> matchList, bool promoted, QueryToken queryToken);
    }
}
