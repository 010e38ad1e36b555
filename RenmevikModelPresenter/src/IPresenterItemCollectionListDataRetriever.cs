/*
 * Declares a retriever for the collections a user can manage in a session and location; the method
 * returns nothing, and the list or an error arrives through the two events.
 */
using System;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Retrieves the collections the user can manage.
    /// </summary>
    public interface IPresenterItemCollectionListDataRetriever
    {
        event PresenterItemCollectionListRetrievedHandler ManageablePresenterItemCollectionListRetrieved;
        event DataAccessorErrorHandler PresenterItemCollectionListDataRetrieverError;

        void RetrieveManageablePresenterItemCollectionList(ISessionManager sessionManager, ILocationManager locationManager, QueryToken queryToken);
    }
}
