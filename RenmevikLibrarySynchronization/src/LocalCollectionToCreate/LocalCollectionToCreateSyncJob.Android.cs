/*
 * Creates a local collection from one remote collection fetched from the cloud library service.
 * DoWorkInternal opens a service client, fetches the collection's synchronization data through
 * GetRemoteCollectionInfo, builds a presenter collection from it in ProcessSerializedCollection
 * and releases the client, calling CheckUserRequest after each stage. The fetch is asynchronous: a
 * completion handler records either the result or an exception in locals and then acknowledges the
 * response, while the calling thread blocks in WaitAsyncCallResponse and rethrows any recorded
 * error. The client lives in m_cbsService, which OpenService creates when needed and CloseService
 * drops; Clear also calls CloseService.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using PICollection = Renmevik.Model.LocalPresenter.PICollection;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Synchronization.LocalCollectionToCreate
{
    public class LocalCollectionToCreateSyncJob : PublishingJobImp, ISynchronizationJob
    {
        /// <summary>
        /// Identifies the remote collection; only CollectionId is read, both for the service
        /// request and as RemoteId.
        /// </summary>
        private DCPReference m_remoteReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        private PICollection m_collection;
        /// <summary>
        /// Shared by OpenService, GetRemoteCollectionInfo and CloseService; null means no client is
        /// currently held.
        /// </summary>
        private WebServiceClient m_cbsService;

        public LocalCollectionToCreateSyncJob(DCPReference remoteReference, 
                                              IPresenterContext localPresenterContext, 
                                              ISessionContext remoteSessionContext)
        {
            m_remoteReference = remoteReference;
            m_localPresenterContext = localPresenterContext;
            m_remoteSessionContext = remoteSessionContext;
            State = BackgroundWorkerState.Initialized;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalCollectionToCreate; }
        }

        /// <summary>
        /// Always -1, because the collection has no local counterpart until this job creates it.
        /// </summary>
        public virtual long LocalId
        {
            get
            {
                // there is no local id for remote documents 
                return -1;
            }
        }

        public virtual long RemoteId
        {
            get { return m_remoteReference.CollectionId; }
        }

        /// <summary>
        /// Returns a new default reference on every read, since nothing local exists yet to refer
        /// to.
        /// </summary>
        public DCPReference LocalReference
        {
            get { return new DCPReference(); }
        }

        public DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        #endregion

        protected override void DoWorkInternal()
        {
            LogHelper.LogInfo(Logger, string.Format("Executing LocalCollectionToCreateSyncJob - RemoteCollectionId is {0}", m_remoteReference.CollectionId));

            // open service to cloud library
            OpenService();

            CheckUserRequest();

            // retrieve the remote collection data
            CollectionFullSynchData collectionSynchData = RetryOnExceptionType(GetRemoteCollectionInfo, IsNetworkException, IsNetworkException);

            // The data checked here comes from GetRemoteCollectionInfo run through
            // RetryOnExceptionType, with IsNetworkException passed as both predicates.
            CheckUserRequest();

            // process remote collection data
            ProcessSerializedCollection(collectionSynchData);

            CheckUserRequest();

            // close the service
            CloseService();
            // The request is checked once more after the client is released, before the job ends.
            CheckUserRequest();
        }

        public override void Clear(bool nuke)
        {
            base.Clear(nuke);
            // Dropping the client here means the next OpenService call creates a fresh one rather
            // than reusing this instance.
            CloseService();
        }

        #region WebService handling

        protected void OpenService()
        {
            // Creates the client only when none is held, so repeated calls reuse the same
            // instance.
            if (m_cbsService == null)
            {
                m_cbsService = WebServiceClient.Create();
            }
        }

        protected void CloseService()
        {
            if (m_cbsService != null)
            {
                // Nothing to do for WCF as the proxy was closed after each command
                m_cbsService = null;
            }
        }
        #endregion

        #region Execute agent: Get remote collection info
        /// <summary>
        /// Requests the synchronization data for the single collection id in m_remoteReference and
        /// returns the first element of the result array. A service error, a null result and an
        /// empty array each end in an exception rather than a return value.
        /// </summary>
        protected CollectionFullSynchData GetRemoteCollectionInfo()
        {
            Exception asyncException = null;
            CollectionFullSynchData[] synchData = null;

            // register async method
            m_cbsService.GetCollectionForSynchronizationCompleted += (sender, e) =>
            {
                // service call has returned with success or not,
                // either way we acknowledge that it's back
                if (e.Error == null && e.Result != null)
                {
                    // Success: the array is kept in the local so the waiting caller thread can
                    // read it after the wait.
                    synchData = e.Result;
                }
                else if (e.Error != null)
                {
                    // The service error is turned into an exception with a message and held until
                    // the caller thread rethrows it.
                    asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);
                    LogHelper.LogException(Logger, "LocalCollectionToCreate job has failed.", asyncException);
                }
                else if (e.Result == null)
                {
                    // A reply carrying neither an error nor a result is treated as a failure as
                    // well.
                    var exception = new Exception("The service has returned a null synchronization data result");
                    LogHelper.LogException(Logger, "LocalCollectionToCreate job has failed.", exception);
                    asyncException = exception;
                }
                // Acknowledged on every outcome, so the thread blocked in WaitAsyncCallResponse is
                // always released.
                AcknowledgeAsyncCallResponse();
            };

            // Ids of zero or below, for example 0 or -3, are rejected and logged before any
            // request is sent, though the completion handler is already attached at this point.
            if (m_remoteReference.CollectionId <= 0)
            {
                var exception = new Exception(string.Format("LocalCollectionToCreateSyncJob job: the remote collection ID is invalid ({0})", m_remoteReference.CollectionId));
                LogError(exception);
                throw exception;
            }

            // The service takes an array of ids; only one is sent, so only synchData[0] is used.
            var arrayToSynchronize = new[]{m_remoteReference.CollectionId};
            // Cleared just before the request so the wait below depends on this request's
            // acknowledgement.
            ResetAsyncCallResponse();
            m_cbsService.GetCollectionForSynchronizationAsync(arrayToSynchronize,
                                                       m_remoteSessionContext.SessionManager.SecurityToken);
            // wait until async call returns and we are processing again
            WaitAsyncCallResponse(true);

            // throw exception now if there was an error
            if (asyncException != null)
            {
                throw asyncException;
            }
            // A successful reply can still hold an empty array; this check turns that into a
            // described exception instead of an index error at synchData[0].
            if (synchData == null || synchData.Length == 0)
            {
                var exception = new Exception("LocalCollectionToCreateSyncJob job has failed retrieving remote collection. Returned collection data is empty or null");
                throw exception;
            }

            return synchData[0];
        }
        #endregion

        /// <summary>
        /// Creates a new collection through the presenter item factory, attaches the fetched data
        /// and adds it to the global presenter cache. Any failure, including the null check below,
        /// is rethrown as a plain Exception that keeps the cause as its inner exception.
        /// </summary>
        protected void ProcessSerializedCollection(CollectionFullSynchData collectionSynchData)
        {
            try
            {
                if (collectionSynchData == null)
                    throw new InvalidOperationException("LocalCollectionToCreateSyncJob: collection sync. data is null");
                var itemFactory = m_localPresenterContext.GlobalCacheManager.
                    PresenterItemFactory as ICommonPresenterItemFactory;
                // The factory result is cast with as; the new collection stays in m_collection
                // after the job.
                m_collection = itemFactory.CreateCollection(true) as PICollection;
                m_collection.CollectionFullSynchData = collectionSynchData;

                m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(m_collection, false);
            }
            catch (Exception ex)
            {
                var exception = new Exception("Unable to deserialize remote collection into collection", ex);
                throw exception;
            }

        }
    }
}
