/*
 * Deletes one remote collection that has no local counterpart. DoWorkInternal passes the remote id
 * to DeleteRemoteCollection under the base retry helper. That method sends the delete request with
 * the remote session's security token and the local library session's snapshot time, then blocks
 * until the service replies. Only the service error is examined, so a reply without an error
 * counts as success.
 */
using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Synchronization.RemoteCollectionToDelete
{
    public class RemoteCollectionToDeleteSyncJob : PublishingJobImp, ISynchronizationJob
    {
        private DCPReference m_remoteReference;
        private ISessionContext m_remoteSessionContext;
        /// <summary>
        /// Holds the presenter context given to the constructor and is used only to read the
        /// library session's snapshot timestamp.
        /// </summary>
        private ISessionContext m_localSessionContext;

        public RemoteCollectionToDeleteSyncJob(DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_remoteReference          = remoteReference;
            m_remoteSessionContext     = remoteSessionContext;
            m_localSessionContext      = localPresenterContext;

            // Set the state to preparing
            this.State                 = Renmevik.Common.BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.RemoteCollectionToDelete; }
        }

        public virtual long LocalId
        {
            // The job touches no local collection, so it reports -1 here and an empty DCPReference
            // for LocalReference.
            get { return -1; }
        }

        public virtual long RemoteId
        {
            get { return m_remoteReference.CollectionId; }
        }

        public DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        public DCPReference LocalReference
        {
            get { return new DCPReference(); }
        }

        #endregion

        #region Job Work

        /// <summary>
        /// Executes the synchronization for the collection: 
        ///     - delete the remote collection
        /// </summary>
        protected override void DoWorkInternal()
        {
           Component.ReporterLib.LogHelper.LogInfo(Logger, String.Format("Executing RemoteCollectionToDeleteSyncJob - Remote collection Id is {0}", m_remoteReference.CollectionId), 0);

            // delete the remote collection
            Action action = () => DeleteRemoteCollection(m_remoteReference.CollectionId);
            // IsNetworkException is passed as both predicates with a count of 3; each attempt
            // re-enters DeleteRemoteCollection and builds a new client and handler.
            RetryOnExceptionType(action, this.IsNetworkException, this.IsNetworkException, 3);

            CheckUserRequest();
        }

        #endregion

        #region IPublishingJob Members

        /// <summary>
        /// The job holds no lock or cached collection, so Clear only delegates.
        /// </summary>
        public override void Clear(bool nuke)
        {
            base.Clear(nuke);
        }

        #endregion

        #region Local/Remote Collection Info/Update

        /// <summary>
        /// Deletes the remote synched collection
        /// </summary>
        protected void DeleteRemoteCollection(long remoteCollectionId)
        {
            Exception asyncException = null;

            WebServiceClient wsClient = WebServiceClient.Create();

            // The handler keeps only e.Error and ignores any result; it acknowledges in every case
            // so WaitAsyncCallResponse returns.
            wsClient.DeleteSynchronizedCollectionCompleted +=
                (sender, e) =>
                {
                    if (e.Error != null)
                        asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);

                    AcknowledgeAsyncCallResponse();
                };

            // The deletion is sent with the session's collection snapshot time in UTC, read once
            // before the call and reused on every retry attempt that re-enters this method.
            DateTime commitedTime      = m_localSessionContext.LibrarySession.CollectionSnapshotTimestamp.UtcDateTime;

           // re-arm the sync event
            ResetAsyncCallResponse();
            // Sends the remote id, the remote session's token and the snapshot time read above.
            wsClient.DeleteSynchronizedCollectionAsync(remoteCollectionId, m_remoteSessionContext.SessionManager.SecurityToken, commitedTime);
            // wait for ws to return
            WaitAsyncCallResponse(true);


            // An error captured in the callback is rethrown here on the job's thread, where the
            // retry helper sees it.
            if (asyncException != null)
            {
                throw asyncException;
            }
        }

        #endregion Local Collection Info
    }
}
