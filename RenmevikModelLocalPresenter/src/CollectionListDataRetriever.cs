using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// Lists the collections of the local store (all of them can be managed on this device) as the
    /// presenter items the cache holds for them. The answer is raised before the call returns.
    /// </summary>
    public class CollectionListDataRetriever : IPresenterItemCollectionListDataRetriever
    {
        private readonly IGlobalCacheManager m_globalCacheManager;

        public CollectionListDataRetriever(IGlobalCacheManager globalCacheManager)
        {
            m_globalCacheManager = Guard.ArgumentNull("globalCacheManager", globalCacheManager);
        }

        public event PresenterItemCollectionListRetrievedHandler ManageablePresenterItemCollectionListRetrieved;
        public event DataAccessorErrorHandler PresenterItemCollectionListDataRetrieverError;

        public void RetrieveManageablePresenterItemCollectionList(ISessionManager sessionManager, ILocationManager locationManager, QueryToken queryToken)
        {
            List<IPresenterItemCollection> collections;
            try
            {
                // The device's own collection is listed from the start, stored or not.
                collections = TxManager.Instance.LoadCollections().Select(record => record.Id).Where(id => id != PICollection.DefaultLocalCollectionId).Prepend(PICollection.DefaultLocalCollectionId)
                    .Select(id => m_globalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, id)) as IPresenterItemCollection)
                    .Where(collection => collection != null)
                    .ToList();
            }
            catch (Exception exception)
            {
                PresenterItemCollectionListDataRetrieverError?.Invoke(exception);
                return;
            }

            ManageablePresenterItemCollectionListRetrieved?.Invoke(collections, queryToken);
        }
    }
}
