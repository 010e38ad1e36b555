/*
 * Fetches a document body from the web service as a serialized string and writes it over a local
 * synchronized document. DoWorkInternal runs two steps in order. GetRemoteDocument makes the
 * asynchronous service call blocking and returns the string. ProcessSerializedDocument then
 * deserializes that string into m_updatedDocument and stores it under m_documentToUpdateId.
 * Failures in either step are logged and thrown to the caller.
 */
namespace Renmevik.Library.Synchronization.LocalDocumentToUpdate
{
    using System;

    using Renmevik.Common;
    using Renmevik.Library.Publishing;
    using Renmevik.Model.Session;
    using Renmevik.Library.Base;
    using Renmevik.Model.WebSession;
    using Renmevik.Component.ReporterLib;

    public class DocumentBodyUpdater : PublishingJobImp
    {
        private ILibrarySession m_librarySession;
        private ISessionManager m_sessionManager;

        private DCPReference m_remoteReference;

        private long m_documentToUpdateId = -1;
        private IDocument m_updatedDocument;

        public DocumentBodyUpdater(DCPReference remoteReference, long documentToUpdateId, ILibrarySession librarySession, ISessionManager sessionManager)
        {
            m_librarySession = librarySession;
            m_remoteReference = remoteReference;
            m_sessionManager = sessionManager;
            m_documentToUpdateId = documentToUpdateId;
            State = BackgroundWorkerState.Stopped;
        }

        /// <summary>
        /// Null until ProcessSerializedDocument has deserialized a body; it stays set even if the
        /// local update that follows throws.
        /// </summary>
        public IDocument UpdatedDocument
        {
            get
            {
                return m_updatedDocument;
            }
        }

        #region PublishingJobImp

        public override double Progress
        {
            get
            {
                // There are only two values: Stopped gives 0.0, and every other state gives 1.0,
                // so a running job looks the same as a finished one.
                return (State == BackgroundWorkerState.Stopped) ? 0.0 : 1.0;
            }
        }

        protected override void DoWorkInternal()
        {
            // GetRemoteDocument is passed with IsNetworkException as both predicate arguments and
            // a count of 3, and the string it returns goes to ProcessSerializedDocument.
            var serializedDocument = RetryOnExceptionType<string>(GetRemoteDocument, IsNetworkException, IsNetworkException, 3);
            // Called after each step, so there is a check between the download and the local
            // write, and another after the write.
            CheckUserRequest();

            ProcessSerializedDocument(serializedDocument);
            CheckUserRequest();
        }

        public override void Clear(bool nuke)
        {
            base.Clear(nuke);
        }
        #endregion

        protected string GetRemoteDocument()
        {
            string serializedDocument = null;
            Exception asyncException = null;

            var webServiceClient = WebServiceClient.Create();
            // The handler writes to the captured locals and ends every branch with
            // AcknowledgeAsyncCallResponse, so the wait below is released on success, on a service
            // error and on an empty result alike.
            webServiceClient.GetDocumentForSynchronizationCompleted += (sender, e) =>
            {
                if (e.Error == null &&
                    !string.IsNullOrEmpty(e.Result))
                {
                    serializedDocument = e.Result;
                }
                else if (e.Error != null)
                {
                    asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);
                    LogHelper.LogException(Logger, "DocumentBodyUpdater job has failed.", asyncException);
                }
                else if (string.IsNullOrEmpty(e.Result))
                {
                    var exception = new Exception("The service has returned a null or empty serialized document");
                    LogHelper.LogException(Logger, "DocumentBodyUpdater job has failed.", exception);
                    asyncException = exception;
                }
                AcknowledgeAsyncCallResponse();
            };

            LogHelper.LogInfo(Logger, "DocumentBodyUpdater: calling GetDocumentForSynchronizationAsync");
            // The handler is attached and the response is reset before the request is sent;
            // WaitAsyncCallResponse then blocks until the handler has acknowledged.
            ResetAsyncCallResponse();
            webServiceClient.GetDocumentForSynchronizationAsync(m_remoteReference.MatchId, m_sessionManager.SecurityToken);
            WaitAsyncCallResponse(true);

            // An error recorded by the handler is thrown here in the caller's flow, where
            // RetryOnExceptionType can see it; without one, the result is a non-empty string.
            if (asyncException != null)
            {
                throw asyncException;
            }
            return serializedDocument;
        }

        protected void ProcessSerializedDocument(string serializedDocument)
        {
            try
            {
                LogHelper.LogInfo(Logger, "DocumentBodyUpdater: updating document");
                m_updatedDocument = m_librarySession.CreateFreeDocumentFromCoreBaseString(serializedDocument);
                // The long id is narrowed to int for this call.
                m_librarySession.UpdateSynchronizedDocument((int)m_documentToUpdateId, m_updatedDocument);
            }
            catch (Exception e)
            {
                // Any failure, including one from UpdateSynchronizedDocument, is wrapped with the
                // original as the inner exception, then logged and rethrown.
                var ne = new Exception("DocumentBodyUpdater: Document deserialization has failed", e);
                LogHelper.LogException(Logger, ne);
                throw ne;
            }
        }
    }
}
