/*
 * Uploads a local collection that has no remote copy yet. DoWorkInternal reads the name and
 * description from the cached local collection, adds the session's snapshot time, and sends them
 * through AddSynchronizedCollection under the base retry helper. It then writes the server's reply
 * into the local library session and refreshes the collection through PICollection. No lock is
 * taken, and Clear only delegates to the base class.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Synchronization.RemoteCollectionToCreate
{
    public class RemoteCollectionToCreateSyncJob : PublishingJobImp, ISynchronizationJob
    {
        private DCPReference m_localReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        /// <summary>
        /// Filled on first use by GetLocalCollectionInfo from the global cache and reused
        /// afterwards; this job never clears it.
        /// </summary>
        private PICollection m_collection;

        public RemoteCollectionToCreateSyncJob(DCPReference localReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference            = localReference;
            m_localPresenterContext     = localPresenterContext;
            m_remoteSessionContext      = remoteSessionContext;

            // Set the state to preparing
            this.State                  = Renmevik.Common.BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.RemoteCollectionToCreate; }
        }

        public virtual long LocalId
        {
            get { return m_localReference.CollectionId; }
        }

        public virtual long RemoteId
        {
            // No remote collection exists yet, so the job reports -1 here and an empty
            // DCPReference for RemoteReference.
            get { return -1; }
        }

        public DCPReference LocalReference
        {
            get { return m_localReference; }
        }

        public DCPReference RemoteReference
        {
            get { return new DCPReference(); }
        }

        #endregion

        #region Job Work

        /// <summary>
        /// Executes the synchronization for the collection: 
        ///     - load local collection with local DatabaseId
        ///     - extract synchronization data from local collection
        ///     - create the remote collection
        ///     - apply changes to the local collection
        /// </summary>
        protected override void DoWorkInternal()
        {
            Component.ReporterLib.LogHelper.LogInfo(Logger, String.Format("Executing RemoteCollectionToCreateSyncJob - Local collection Id is {0}", m_localReference.CollectionId), 0);

            // get the local collection synchronization data
            CollUploadSynchData collectionSynchData = GetLocalCollectionInfo();
            CheckUserRequest();

            // create the remote collection
            Func<CollUploadUpdateSynchData> func = () => CreateRemoteCollection(collectionSynchData);
            // The lambda captures collectionSynchData, so the local values are read once and every
            // attempt sends the same name, description and dates; IsNetworkException is passed as
            // both predicates with a count of 3.
            CollUploadUpdateSynchData collectionUpdateSynchData = RetryOnExceptionType(func, this.IsNetworkException, this.IsNetworkException, 3);
            CheckUserRequest();

            // update the local collection
            UpdateLocalCollection(collectionUpdateSynchData);
            CheckUserRequest();
        }

        #endregion

        #region IPublishingJob Members

        /// <summary>
        /// There is no lock or cached state of this job to release, so Clear only delegates.
        /// </summary>
        public override void Clear(bool nuke)
        {   
            base.Clear(nuke);
        }

        #endregion

        #region Local Collection Info/Update

        /// <summary>
        /// Gets the synchronization data from a local synched collection
        /// </summary>
        protected CollUploadSynchData GetLocalCollectionInfo()
        {
            // The cache lookup runs only on the first call; later calls reuse the cached
            // collection.
            if (m_collection == null)
            {
                m_collection = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PICollection;
            }
            
            CollUploadSynchData collectionSynchData = new CollUploadSynchData();
            collectionSynchData.Name         = m_collection.Name;
            collectionSynchData.Description  = m_collection.Description;
            // Creation and modified dates both take the session's collection snapshot time in UTC,
            // so the uploaded collection starts with equal timestamps.
            collectionSynchData.CreationDate = m_localPresenterContext.LibrarySession.CollectionSnapshotTimestamp.UtcDateTime;
            collectionSynchData.ModifiedDate = m_localPresenterContext.LibrarySession.CollectionSnapshotTimestamp.UtcDateTime;

            return collectionSynchData;
        }

        /// <summary>
        /// Update the local collection
        /// </summary>
        protected void UpdateLocalCollection(CollUploadUpdateSynchData updateSynchData)
        {
            // update the timestamp, db id and GUIDOnServer of the collection

            m_localPresenterContext.LibrarySession.UpdateCollectionWithSynchData((int)m_localReference.CollectionId, m_localPresenterContext.LibrarySession.CollectionSnapshotTimestamp.DateTime, updateSynchData);
            // The call before this one narrows the local id to int and passes the snapshot's
            // DateTime, which is the offset's own clock time rather than the UtcDateTime sent to
            // the server, along with the server's reply; this line then passes the same local id,
            // still a long, to the static PICollection.UpdateSynchronizedCollection.
            PICollection.UpdateSynchronizedCollection(m_localPresenterContext, m_localReference.CollectionId);

        }

        /// <summary>
        /// Creates the remote collection from the local synchronization data
        /// </summary>
        protected CollUploadUpdateSynchData CreateRemoteCollection(CollUploadSynchData collectionSynchData)
        {
            //check argument
            if (collectionSynchData == null)
            {
                // Checked inside the retried function, so a null argument fails on every attempt
                // before any client is created.
                throw new InvalidOperationException("RemoteCollectionToCreateSyncJob: collection sync. data is null");
            }

            // The channel id is read from TxManager on each attempt; -1 is rejected before any web
            // call is made.
            long channelId = TxManager.Instance.PersonalChannelId;
            if (channelId == -1)
            {
                throw new InvalidOperationException("RemoteCollectionToCreateSyncJob: invalid channelId");
            }

            CollUploadUpdateSynchData updateSyncData = null;
            Exception asyncException = null;

            WebServiceClient wsClient = WebServiceClient.Create();

            // Success needs both no error and a non-null result; each branch ends with
            // AcknowledgeAsyncCallResponse so the wait below returns.
            wsClient.AddSynchronizedCollectionCompleted +=
                (sender, e) =>
                {
                    if (e.Error == null && e.Result != null)
                        updateSyncData = e.Result;

                    else if (e.Error != null)
                    {
                        asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);

                        Component.ReporterLib.LogHelper.LogException(Logger, "RemoteCollectionToCreate job has failed.", asyncException);
                    }

                    // something weird happened, if the service returned no error and a null result
                    else if (e.Result == null)
                    {
                        Exception ex = new Exception("The service has returned a null synchronization data result");

                        Component.ReporterLib.LogHelper.LogException(Logger, "RemoteCollectionToCreate job has failed.", ex);
                        asyncException = ex;
                    }

                    AcknowledgeAsyncCallResponse();
                };

            // re-arm the sync event
            ResetAsyncCallResponse();
            // Sends the channel id, the local data and the remote session token; the completion
            // handler fills either updateSyncData or asyncException.
            wsClient.AddSynchronizedCollectionAsync(channelId, collectionSynchData, m_remoteSessionContext.SessionManager.SecurityToken);
            // wait for ws to return
            WaitAsyncCallResponse(true);

            // An error captured in the callback is rethrown here on the job's thread so the retry
            // helper can examine it.
            if (asyncException != null)
            {
                throw asyncException;
            }

            if (updateSyncData == null)
            {
                Exception ex = new Exception("RemoteCollectionToCreateSyncJob job has failed retrieving remote collection data. " +
                    "Returned collection data is null");

                throw ex;
            }

            return updateSyncData;
        }

        #endregion Local Collection Info
    }
}
