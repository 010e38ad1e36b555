/*
 * Declares the match list retriever: each Retrieve method returns nothing, answers through its
 * matching event, and reports failures through PresenterItemMatchListDataRetrieverError. A page is
 * requested by start and end index within a search context, with an optional document kind. A
 * caller can request the total count, a page, both together, or only the most recent match.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Retrieves pages of matches, and their count, for a search in a location.
    /// </summary>
    public interface IPresenterItemMatchListDataRetriever
    {
        event PresenterItemMatchListRetrievedHandler PresenterItemMatchListRetrieved;
        event PresenterItemMatchTotalCountRetrievedHandler PresenterItemMatchTotalCountRetrieved;
        event PresenterItemMatchRetrievedHandler PresenterItemMatchRetrieved;
        event DataAccessorErrorHandler PresenterItemMatchListDataRetrieverError;

        void RetrievePresenterItemMatchList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, Document.KindEnum? documentKind);
        void RetrievePresenterItemMatchTotalCount(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, QueryToken queryToken);
        /// <summary>
        /// Takes the arguments of the count request and the page request combined, so both can be
        /// asked for in one call.
        /// </summary>
        void RetrievePresenterItemMatchTotalCountAndList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken, Document.KindEnum? documentKind);
        void RetrieveMostRecentPresenterItemMatch(ISessionManager sessionManager, ILocationManager locationManager, QueryToken queryToken);
    }
}
