/*
 * Pushes a local collection's name, description and modification time to its existing remote
 * counterpart. DoWorkInternal reads those values from the cached local collection after checking
 * that its RemoteDBId matches the remote reference. It sends them through SynchronizeCollection
 * under the base retry helper, then stamps the local library session with the same snapshot time.
 * UpdateLocalCollection reads m_collection, which GetLocalCollectionInfo loads, so the two must
 * run in that order. No lock is taken.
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

namespace Renmevik.Library.Synchronization.RemoteCollectionToUpdate
{
    public class RemoteCollectionToUpdateSyncJob : PublishingJobImp, ISynchronizationJob
    {
        private DCPReference m_localReference;
        private DCPReference m_remoteReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        /// <summary>
        /// Loaded by GetLocalCollectionInfo and read again by UpdateLocalCollection for its local
        /// id.
        /// </summary>
        private PICollection m_collection;

        public RemoteCollectionToUpdateSyncJob(DCPReference localReference, DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference            = localReference;
            m_remoteReference           = remoteReference;
            m_localPresenterContext     = localPresenterContext;
            m_remoteSessionContext      = remoteSessionContext;

            // Set the state to preparing
            this.State                  = Renmevik.Common.BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.RemoteCollectionToUpdate; }
        }

        public virtual long LocalId
        {
            get { return m_localReference.CollectionId; }
        }

        public virtual long RemoteId
        {
            get { return m_remoteReference.CollectionId; }
        }

        public DCPReference LocalReference
        {
            get { return m_localReference; }
        }

        public DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        #endregion

        #region Job Work

        /// <summary>
        /// Executes the synchronization for the collection: 
        ///     - load local collection with local DatabaseId
        ///     - extract synchronization data from local collection
        ///     - update the remote collection
        ///     - apply changes to the local collection
        /// </summary>
        protected override void DoWorkInternal()
        {
            Component.ReporterLib.LogHelper.LogInfo(Logger, String.Format("Executing RemoteCollectionToUpdateSyncJob - RemoteCollectionId is {0}", m_remoteReference.CollectionId), 0);

            // get the local collection synchronization data
            CollUploadSynchData collectionSynchData = GetLocalCollectionInfo();

            CheckUserRequest();

            // update the remote collection
            Action action = () => UpdateRemoteCollection(collectionSynchData);
            // The lambda captures the data read once above, so every attempt sends the same
            // values; IsNetworkException is passed as both predicates with a count of 3.
            RetryOnExceptionType(action, this.IsNetworkException, this.IsNetworkException, 3);

            CheckUserRequest();

            // update the local collection
            UpdateLocalCollection();

            CheckUserRequest();
        }

        #endregion

        #region IPublishingJob Members

        /// <summary>
        /// The job holds no lock, so Clear only delegates to the base class.
        /// </summary>
        public override void Clear(bool nuke)
        {   
            base.Clear(nuke);
        }

        #endregion

        #region Local/Remote Collection Info/Update

        /// <summary>
        /// Gets the synchronization data from a local synched collection
        /// </summary>
        protected CollUploadSynchData GetLocalCollectionInfo()
        {
            // The cache lookup runs only when no collection is cached yet.
            if (m_collection == null)
            {
                m_collection = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PICollection;
            }

            // The local collection must already be linked to this remote id; for example, a
            // RemoteDBId of 17 against a reference id of 18 throws before anything is sent.
            if (m_collection.RemoteDBId != m_remoteReference.CollectionId)
            {
                throw new ArgumentException(String.Format("LocalCollectionToUpdateSyncJob: attached remote collection iD {0} differs from remote reference argument {1}",
                    m_collection.RemoteDBId, m_remoteReference.CollectionId));
            }

            CollUploadSynchData collectionSynchData = new CollUploadSynchData();
            collectionSynchData.Name         = m_collection.Name;
            collectionSynchData.Description  = m_collection.Description;
            // Only ModifiedDate is set from the snapshot time in UTC; unlike the create job, no
            // CreationDate is sent.
            collectionSynchData.ModifiedDate = m_localPresenterContext.LibrarySession.CollectionSnapshotTimestamp.UtcDateTime;

            return collectionSynchData;
        }

        /// <summary>
        /// Updates the remote collection with the local synchronization data
        /// </summary>
        protected void UpdateRemoteCollection(CollUploadSynchData collectionSynchData)
        {
            //check argument
            if (collectionSynchData == null)
            {
                // Checked inside the retried function, so a null argument fails on every attempt
                // before any client is created.
                throw new InvalidOperationException("RemoteCollectionToUpdateSyncJob: collection sync. data is null");
            }

            Exception asyncException = null;

            WebServiceClient wsClient = WebServiceClient.Create();

            wsClient.SynchronizeCollectionCompleted +=
                (sender, e) =>
                {
                    // Only the error is recorded, since the reply's result is not read; the
                    // acknowledge runs in every case so the wait returns.
                    if (e.Error != null)
                        asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);

                    AcknowledgeAsyncCallResponse();
                };


            // re-arm the sync event
            ResetAsyncCallResponse();
            // Sends the remote id, the local values and the remote session's token.
            wsClient.SynchronizeCollectionAsync(m_remoteReference.CollectionId, collectionSynchData, m_remoteSessionContext.SessionManager.SecurityToken);
            // wait for ws to return
            WaitAsyncCallResponse(true);

            // An error captured in the callback is rethrown here on the job's thread for the retry
            // helper.
            if (asyncException != null)
            {
                throw asyncException;
            }
        }

        /// <summary>
        /// Runs after the remote update succeeded and needs m_collection already loaded by
        /// GetLocalCollectionInfo; it passes null as synch data because the SynchronizeCollection
        /// reply is not kept.
        /// </summary>
        protected void UpdateLocalCollection()
        {
            // The local stamp uses the snapshot's UtcDateTime, the same value the upload used;
            // the id is narrowed to int here.
            m_localPresenterContext.LibrarySession.UpdateCollectionWithSynchData((int)m_collection.Id, m_localPresenterContext.LibrarySession.CollectionSnapshotTimestamp.UtcDateTime, null);
        }

        /// <summary>
        /// Drops the cached collection reference; this job takes no lock, so there is nothing else
        /// to release.
        /// </summary>
        private void ReleaseCollection()
        {
            if (m_collection == null)
                return;

            m_collection = null;
        }

        #endregion Local Collection Info
    }
}
