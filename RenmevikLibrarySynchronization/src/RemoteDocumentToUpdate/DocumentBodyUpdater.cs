/*
 * Serializes one document to an XML string in memory and sends it to the web service's
 * SynchronizeDocument call, then keeps the synchronization data the service returns.
 * DoWorkInternal serializes once and then runs the upload through the base class's retry helper.
 * The upload itself is asynchronous: a completion handler records either the result or an
 * exception, and the calling thread blocks until the handler acknowledges. After the job finishes,
 * the result is read from UpdateSyncData.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml;

using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate;

public class DocumentBodyUpdater : PublishingJobImp
{
    Document m_remoteDocument = null;
    ISessionManager m_sessionManager = null;
    long[] m_destinationCollectionIds = null;
    String m_serializedDocument = null;
    /// <summary>
    /// Sent unchanged as the third argument of SynchronizeDocumentAsync.
    /// </summary>
    Boolean m_directMediaUpload = false;

    public DocumentBodyUpdater(Document remoteDocument, long[] collectionIds, ISessionManager sessionManager, Boolean directMediaUpload )
    {
        m_remoteDocument = remoteDocument;
        m_destinationCollectionIds = collectionIds;
        m_sessionManager = sessionManager;
        m_directMediaUpload = directMediaUpload;
        State = Renmevik.Common.BackgroundWorkerState.Idle;
        RemoteDocumentURL = null;
    }

    #region  ISyncDocumentUploader Members
    public String RemoteDocumentURL { get; private set; }
    /// <summary>
    /// Stays null until a completion reports a non-null result with no error, so callers can check
    /// it for null to detect that no result was received.
    /// </summary>
    public DocUploadUpdateSynchData UpdateSyncData { get; private set; }
    #endregion
    #region  ISyncDocumentUploader Members
    // calculating progress:

    public override double Progress
    {
        // Only two values are reported: 0 while Idle and 1 in any other state, including while the
        // upload is still running.
        get
        {
            if (State == Renmevik.Common.BackgroundWorkerState.Idle)
                return 0;
            // else        
            return 1;
        }
    }

    #endregion

    /// <summary>
    /// Serialization happens once, before the retry loop, so each retry resends the same string
    /// rather than re-reading the document.
    /// </summary>
    protected override void DoWorkInternal()
    {
        // Serialize document in memory
        SerializeDocument();

        CheckUserRequest();

        // UploadDocumentBody goes to the base retry helper with IsNetworkException as both
        // predicates and 3 as the count.
        RetryOnExceptionType(UploadDocumentBody, IsNetworkException, IsNetworkException, 3);

        // last chance to cancel
        CheckUserRequest();
    }

    void SerializeDocument()
    {
        using (StringWriter stringWriter = new StringWriter())
        {
            using (XmlWriter xw = XmlWriter.Create(stringWriter))
            {
                m_remoteDocument.WriteXml(xw);
                // XmlWriter buffers its output, so without Flush the StringWriter could hold an
                // incomplete document when ToString runs.
                xw.Flush();
                m_serializedDocument = stringWriter.ToString();
            }
        }
    }

    void UploadDocumentBody()
    {
        // An empty string here means serialization produced nothing, and the service call is never
        // made.
        if (String.IsNullOrEmpty(m_serializedDocument))
        {
            var ex = new Exception("DocumentBodyUploader: Invalid serialized document string");
            LogError(ex);
            throw ex;
        }

        if (m_destinationCollectionIds == null || m_destinationCollectionIds.Length == 0)
        {
            var ex = new Exception("DocumentBodyUpdater: Invalid target collection id");
            LogError(ex);
            throw ex;
        }

        Exception asyncException = null;
        var webClient = WebServiceClient.Create();
        // The handler may run on another thread, so it does not throw; it stores any failure in
        // asyncException for the waiting thread to rethrow. Each branch ends in
        // AcknowledgeAsyncCallResponse, which releases the wait.
        webClient.SynchronizeDocumentCompleted += delegate(object? sender, AsyncCompletedEventArgs<DocUploadUpdateSynchData> e)
        {
            if (e.Error == null && e.Result != null)
            {
                UpdateSyncData = e.Result;
            }
            else if (e.Error != null)
            {
                // Error
                asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);
                Component.ReporterLib.LogHelper.LogException(this.Logger, "DocumentBodyUpdater job has failed.", asyncException);
            }
            else if (e.Result == null)
            {
                var ex = new Exception("The service has returned a null synchronization data result");
                Component.ReporterLib.LogHelper.LogException(this.Logger, "DocumentBodyUpdater job has failed.", ex);
                asyncException = ex;
            }
            AcknowledgeAsyncCallResponse();
        };

        // The reset happens before the call starts, so an acknowledgement from a fast completion
        // is not cleared afterwards.
        ResetAsyncCallResponse();

        webClient.SynchronizeDocumentAsync(m_serializedDocument, m_sessionManager.SecurityToken, m_directMediaUpload);

        // Wait for response
        WaitAsyncCallResponse(true);

        // A handler failure takes precedence. A null UpdateSyncData with no recorded exception is
        // reported separately.
        if (asyncException != null)
        {
            throw asyncException;
        }
        else if (UpdateSyncData == null)
        {
            var ex = new Exception("DocumentBodyUploader: Service SynchronizeDocument has returned an invalid DocUploadUpdateSyncData object");
            LogError(ex);
            throw ex;
        }
    }



}
