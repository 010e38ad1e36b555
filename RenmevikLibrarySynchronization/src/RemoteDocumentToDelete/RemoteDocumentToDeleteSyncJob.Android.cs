/*
 * Deletes one document from the cloud library's pool. DoWorkInternal creates a new service client
 * on every run and calls DeleteDocument through RetryOnExceptionType, with CheckUserRequest before
 * and after. DeleteDocument registers a completion handler that records only an error and
 * acknowledges, sends the remote MatchId with the remote security token and the local session's
 * snapshot timestamp in UTC, blocks until acknowledged and rethrows any recorded error. RemoteId
 * reports that same MatchId.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.Component.ReporterLib;
using Renmevik.Common;

namespace Renmevik.Library.Synchronization.RemoteDocumentToDelete
{
    public class RemoteDocumentToDeleteSyncJob : PublishingJobImp, ISynchronizationJob
    {
        /// <summary>
        /// Only MatchId is read, both as the id of the document to delete and as RemoteId.
        /// </summary>
        private DCPReference m_remoteReference;
        private ISessionContext m_remoteSessionContext;
        /// <summary>
        /// Source of the snapshot timestamp sent with the delete request.
        /// </summary>
        private ISessionContext m_localSessionContext;
        private WebServiceClient m_cbsService;

        public RemoteDocumentToDeleteSyncJob(DCPReference remoteReference, 
                                            ISessionContext localSessionContext, 
                                            ISessionContext remoteSessionContext)
        {
            m_remoteReference = remoteReference;
            m_localSessionContext = localSessionContext;
            m_remoteSessionContext = remoteSessionContext;
            State = BackgroundWorkerState.Initialized;
        }

        protected override void DoWorkInternal()
        {
            // open service to cloud library
            m_cbsService = WebServiceClient.Create();

            LogHelper.LogInfo(Logger, "RemoteDocumentToDeleteSyncJob started ...");

            CheckUserRequest();

            // delete the remote document
            RetryOnExceptionType(DeleteDocument, IsNetworkException, IsNetworkException);

            // The deletion above runs through RetryOnExceptionType with IsNetworkException passed
            // as both predicates.
            CheckUserRequest();
        }

        public override void Clear(bool nuke)
        {
            base.Clear(nuke);
            m_cbsService = null; // necessary to avoid double close
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.RemoteDocumentToDelete; }
        }

        /// <summary>
        /// Always -1, since the job works on a remote document with no local id.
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
            get { return m_remoteReference.MatchId; }
        }

        public virtual DCPReference LocalReference
        {
            get { return new DCPReference(); }
        }

        public virtual DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        #endregion

        /// <summary>
        /// A reply without an error counts as success; no result value is read.
        /// </summary>
        protected void DeleteDocument()
        {
            Exception asyncException = null;

            // register async method
            m_cbsService.DeleteDocumentInPoolCompleted += (sender, e) =>
                                                              {
                                                                  // service call has returned with success or not,  
                                                                  // either way we acknowledge that it's back
                                                                  if (e.Error != null)
                                                                      asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);
                                                                  // Acknowledged whatever the outcome, so the waiting
                                                                  // thread is always released.
                                                                  AcknowledgeAsyncCallResponse();
                                                              };

            LogInfo(string.Format("RemoteDocumentToDelete: Deleting document with remoteId {0}", m_remoteReference.MatchId));

            // The local session's snapshot timestamp is converted to UTC through UtcDateTime
            // before being sent with the request.
            DateTime lastModificationTimestamp = m_localSessionContext.LibrarySession.DocumentSnapshotTimestamp.UtcDateTime;

            // reset async call
            ResetAsyncCallResponse();

            // call service
            m_cbsService.DeleteDocumentInPoolAsync(m_remoteReference.MatchId, 
                                                   m_remoteSessionContext.SessionManager.SecurityToken, 
                                                   lastModificationTimestamp);

            // wait until async call returns and we are processing again
            WaitAsyncCallResponse(true);

            // throw exception now if there was an error
            if (asyncException != null)
            {
                throw asyncException;
            }
        }
    }
}
