/*
 * Declares a retriever of segments for a search context in a location: it fetches a page by start
 * and end index, the total count, or both in one call. Indices here are long, unlike the int
 * indices of the playlist retriever. All three methods return void and every call carries a query
 * token; results and failures arrive through the three events.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Retrieves pages of segments, and their count, for a search in a location.
    /// </summary>
    public interface IPresenterItemSegmentListDataRetriever
    {
        event PresenterItemSegmentListRetrievedHandler PresenterItemSegmentListRetrieved;
        event PresenterItemSegmentTotalCountRetrievedHandler PresenterItemSegmentTotalCountRetrieved;
        event DataAccessorErrorHandler PresenterItemSegmentListDataRetrieverError;

        void RetrievePresenterItemSegmentList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken);
        void RetrievePresenterItemSegmentTotalCount(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, QueryToken queryToken);
        void RetrievePresenterItemSegmentTotalCountAndList(ISessionManager sessionManager, ILocationManager locationManager, SearchContext searchContext, long startIndex, long endIndex, QueryToken queryToken);
    }
}
