/*
 * Fetches a remote document's serialized form from the web service and copies its content into an
 * existing local document object. DoWorkInternal first runs GetRemoteDocument through
 * RetryOnExceptionType, and then passes the string to ProcessSerializedDocument. GetRemoteDocument
 * makes the asynchronous web call behave as a blocking one: it resets a response signal, starts
 * the call, waits, and then rethrows whatever the completion handler recorded.
 * ProcessSerializedDocument builds a separate document from the string, deep-copies it into
 * m_document and keeps the local MediaRootDir. CheckUserRequest is called after each step, so a
 * cancellation takes effect between the download and the copy.
 */
using System;
using System.ServiceModel;
using System.ComponentModel;
using System.IO;

using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.Library.Base;
using Renmevik.Library.Controls;
using Renmevik.Library.Synchronization;
using Renmevik.Library.Publishing;

namespace Renmevik.Library.Synchronization.LocalDocumentToCreate
{
    /// <summary>
    /// This class is responsible for the download of the document body.
    /// </summary>
    public class DocumentBodyDownloader : PublishingJobImp
    {
        #region data members

        /// <summary>
        /// Builds the detached document from the serialized string in ProcessSerializedDocument.
        /// </summary>
        ILibrarySession m_librarySession;
        /// <summary>
        /// Supplies the SecurityToken sent with each GetDocumentForSynchronization request.
        /// </summary>
        ISessionManager m_sessionManager;

        /// <summary>
        /// Document reference of the remote document
        /// </summary>
        DCPReference m_srcReference;

        /// <summary>
        /// document object bound to this the download document
        /// </summary>
        IDocument m_document;
        #endregion

        #region constructors and initializers

        public DocumentBodyDownloader(DCPReference srcReference, IDocument document,
                                    ILibrarySession librarySession, ISessionManager sessionManager)
        {
            m_librarySession = librarySession;
            m_document = document;
            m_srcReference = srcReference;
            m_sessionManager = sessionManager;
            // Progress reports 0.0 for as long as the state stays NotReady.
            State = BackgroundWorkerState.NotReady; // will be ready at document download
        }


       #endregion

        #region overriden API

        /// <summary>
        /// Progress of this job.
        /// </summary>
        /// <value>The progress.</value>
        public override double Progress
        {
            get
            {
                // Progress has only two values: 0.0 while NotReady, and 1.0 for any other state,
                // whether the job is running, done or failed.
                if (State == BackgroundWorkerState.NotReady)
                    return 0.0;
                else
                    return 1.0;
            }
        }

        /// <summary>
        /// Does this job's work
        /// </summary>
        protected override void DoWorkInternal()
        {
            // GetRemoteDocument is passed as the operation, IsNetworkException fills both
            // predicate slots, and 3 is the limit given to the helper. Exceptions that
            // GetRemoteDocument rethrows reach this helper.
            string serializedDocument = RetryOnExceptionType<string>(GetRemoteDocument, IsNetworkException, IsNetworkException, 3);
            // Checked before deserializing, so a cancellation requested during the network wait
            // stops the job before m_document is overwritten.
            CheckUserRequest();
            ProcessSerializedDocument(serializedDocument);
            CheckUserRequest();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear(bool nuke)
        {
            // Adds nothing of its own; this job holds no resources beyond what the base clears.
            base.Clear(nuke);
        }

        #endregion

        #region sub-routine

        protected string GetRemoteDocument()
        {
            // Both locals are captured by the completion handler, written when the call completes,
            // and read here only after WaitAsyncCallResponse returns.
            string serializedDocument = null;
            Exception asyncException = null;

            WebServiceClient webService = WebServiceClient.Create();

            // A result counts as success only when there is no error and the string is non-empty.
            // An error is normalized by EnsureExceptionWithMessage, and an empty result with no
            // error becomes a plain Exception. Either one is logged and stored for the caller.
            webService.GetDocumentForSynchronizationCompleted += delegate(object sender, AsyncCompletedEventArgs<string> e)
            {
                if (e.Error == null && !string.IsNullOrEmpty(e.Result))
                {
                    serializedDocument = e.Result;
                }
                else if (e.Error != null)
                {
                    asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);
                    LogHelper.LogException(Logger, "DocumentBodyDownloader job has failed.", asyncException);
                }
                else if (string.IsNullOrEmpty(e.Result))
                {
                    Exception emptyException = new Exception("The service has returned a null or empty serialized document");
                    LogHelper.LogException(Logger, "DocumentBodyDownloader job has failed.", emptyException);
                    asyncException = emptyException;
                }
                // Runs in every branch, because this acknowledgement is what the wait after the
                // call depends on.
                AcknowledgeAsyncCallResponse();
            };

            LogHelper.LogInfo(Logger, "DocumentBodyDownloader: calling GetDocumentForSynchronizationAsync");
            // The reset comes before the call is issued, so the wait below is released by this
            // call's acknowledgement and not by an earlier one.
            ResetAsyncCallResponse();
            webService.GetDocumentForSynchronizationAsync(m_srcReference.MatchId, m_sessionManager.SecurityToken);
            WaitAsyncCallResponse(true);

            // Rethrows the exception captured on the completion path on this thread, so the retry
            // helper in DoWorkInternal can inspect it.
            if (asyncException != null)
                throw asyncException;

            return serializedDocument;
        }


        protected void ProcessSerializedDocument(string serializedDocument)
        {
            try
            {
                // Saved before the copy and restored after it, so m_document keeps its own media
                // folder whatever the copied content holds.
                string mediaRootDir = m_document.MediaRootDir;
                LogHelper.LogInfo(Logger, "DocumentBodyDownloader: deserializing document");

              
                // m_document keeps its identity: the new document is only a source that DeepCopyTo
                // reads from.
                IDocument document = m_librarySession.CreateFreeDocumentFromCoreBaseString(serializedDocument);
                (document as Document).DeepCopyTo(m_document as Document);
                m_document.MediaRootDir = mediaRootDir;
            }
            catch (Exception e)
            {
                // Any failure, including a null from the Document casts, is logged and rethrown
                // with one message and the original as the inner exception.
                Exception e2 = new Exception("DocumentBodyDownloader: Document deserialization has failed", e);
                LogHelper.LogException(Logger, e2);
                throw e2;
            }
        }
        #endregion
    }
}
