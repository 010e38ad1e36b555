using System;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using System.Xml;
using System.IO;


namespace Renmevik.Model.RemotePresenter
{
    /// <summary>
    /// Uploads a source (local) document to the remote server.  Upon completion updates the source document.
    /// </summary>
    /// <remarks>Typical use of this job is in the publishing work flow (upload to remote server)</remarks>
    public class DocumentBodyUpdater : PublishingJobImp
    {
        // This is the document to be created in the pool
        Document m_remoteDocument;

        // This is the document to be updates with new media paths and synchronized dates
        Document m_srcDocument;

        // Result of the synch operation with the service
        LibraryCore.WebServices.DocUploadUpdateSynchData m_synchData;

        // Session to be used during the upload
        Model.Session.ISessionManager m_sessionManager;

        // Data serialized to be uploaded
        string m_serializedDocument;
        /// <summary>
        /// Passed through to SynchronizeDocument and not used anywhere else in this class.
        /// </summary>
        bool m_directMediaUpload;

        #region Constructor(s)
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="srcDocument">The document to be uploaded and updated on completion</param>
        /// <param name="sessionManager">The web session settings</param>
        /// <param name="directMediaUpload">Whether we want to enable the direct media upload feature of the service</param>
        public DocumentBodyUpdater(Document srcDocument, Document remoteDocument, Model.Session.ISessionManager sessionManager, bool directMediaUpload)
            : base()
        {
            m_remoteDocument = remoteDocument;
            m_srcDocument = srcDocument;
            m_sessionManager = sessionManager;
            m_directMediaUpload = directMediaUpload;
            // Stays PENDING until the base class changes it. Progress reads PENDING as 0.
            State = Common.BackgroundWorkerState.PENDING;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Documents don't show progress on the UI. Avoid attaching to NotBusy event
        /// when state doesn't have anything to report... or the UI will show as this job is still
        /// in progress.
        /// </summary>
        public override double Progress
        {
            get
            {
                // Reports only 0 or 1, with no intermediate values. Any state other than PENDING
                // counts as finished, so the UI never shows this job as stuck part-way.
                return (State == Renmevik.Common.BackgroundWorkerState.PENDING) ? 0.0 : 1.0;
            }
        }
        #endregion

        #region PublishingJobImp Implementation
        /// <summary>
        /// Main DoWrok operation
        /// </summary>
        protected override void DoWorkInternal()
        {
            // Serialize the document while we're still in the Foreground thread (LibraryCore objects are
            // dependent on a Foreground thread - it seems)
            SerializeDocument();

            // Check we haven't been 
            CheckUserRequest();

            // Update the document in the current session.  Retry if 
            // any transient errors occur.
            this.RetryOnExceptionType(UploadDocumentBody, IsNetworkException, IsNetworkException, 3);

            // Upate the document we've uploaded using the synch information we
            // receid from the upload
            UpdateSourceDocumentBody();

            // Check we haven't been 
            CheckUserRequest();
        }
        #endregion

        #region Private Operations

        /// <summary>
        /// Serializes the document into a string.
        /// </summary>
        void SerializeDocument()
        {
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    m_remoteDocument.WriteXml(xmlWriter);
                    xmlWriter.Flush();
                    // Read after Flush, so everything XmlWriter has buffered is already in the
                    // string.
                    m_serializedDocument = stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Performs the actual document body upload.
        /// </summary>
        void UploadDocumentBody()
        {
            // Guards against a serialization that produced no output, so an empty body is never
            // sent to the service.
            if (String.IsNullOrEmpty(m_serializedDocument))
            {
                var ex = new Exception("DocumentBodyUploader: Invalid serialized document string");
                LogError(ex);
                throw ex;
            }

            // Perform the upload
            var client = Model.WebSession.WebServiceClient.Create();

            // The call is retried up to 3 times on network exceptions. The result is stored only
            // when it succeeds, so UpdateSourceDocumentBody runs only after a successful upload.
            m_synchData = client.SynchronizeDocument(m_serializedDocument, m_sessionManager.SecurityToken, m_directMediaUpload);
        }

        /// <summary>
        /// Updates the document we've uploaded with the synchronization information
        /// returned from the upload
        /// </summary>
        void UpdateSourceDocumentBody()
        {
            // If we're returned a prefix value then we need to remap all the media paths
            // in our document with the new path returned
            RemotePathToAbsoluteVisitor remotePathToAbsoluteVisitor = new RemotePathToAbsoluteVisitor(m_synchData.MediaRemappingPrefix);
            // The source document, not the one uploaded, is remapped so the local copy points at
            // the server's media paths.
            m_srcDocument.Accept(remotePathToAbsoluteVisitor);

            // Update modified time reported by service.  This will also update our
            // service identity back to the source doc if we've updatd the document 
            // returned.
            m_srcDocument.ModifiedDate = m_synchData.ModifiedDateRemote;
        }
        #endregion
    }
}
