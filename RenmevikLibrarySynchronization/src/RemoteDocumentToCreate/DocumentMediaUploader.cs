/*
 * Uploads the media of a document's server copy and rewrites the paths of both copies to the
 * uploaded ones. The transfer session is opened for the copy's Uuid in the target collection with
 * the session manager's security token. A MediaUploadVisitor walks the copy and queues its uploads
 * in that session, and the job registers to that session's jobs. RemapMediaPaths then fills the
 * local document's remote paths and the copy's local paths from the same session. It also gives
 * the local document the copy's media root as its remote root.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate
{
    /// <summary>
    /// Uploads the media of a new server document (targetDocument, the copy sent to the server)
    /// into the collection, then gives the copy the uploaded addresses as its paths and the local
    /// document (srcDocument) the same addresses as its remote paths.
    /// </summary>
    public class DocumentMediaUploader : DocumentMediaUploaderBase
    {
        public DocumentMediaUploader(Document srcDocument, Document targetDocument, IMediaManager mediaManager, long collectionId, ISessionManager sessionManager, IBackgroundUploadManager backgroundUploadManager)
            : base(targetDocument, mediaManager, collectionId, sessionManager, backgroundUploadManager)
        {
            // The local document only receives the uploaded addresses; no upload is queued from
            // it.
            m_sourceDocument = srcDocument;
        }

        protected override void OpenTransferSession()
        {
            m_backgroundUploadManager.OpenSession(m_transferJobSessionId, m_targetDocument.Uuid, m_targetCollectionId, m_sessionManager.SecurityToken, null);
        }

        protected override void QueueTransferJobs()
        {
            this.EnsureThreadUICulture();
            MediaUploadVisitor visitor = new MediaUploadVisitor(m_backgroundUploadManager, m_mediaManager, m_transferJobSessionId);
            visitor.Logger = Logger;
            m_targetDocument.Accept(visitor);
            RegisterToJobsInSession(m_transferJobSessionId);
        }

        protected override void RemapMediaPaths()
        {
            UploadRemapVisitor remoteRemapVisitor = new UploadRemapVisitor(m_backgroundUploadManager, m_mediaManager, m_transferJobSessionId);
            remoteRemapVisitor.SourcePath = UploadRemapVisitor.PathType.RemotePath;
            remoteRemapVisitor.PathToMap = UploadRemapVisitor.PathType.RemotePath;
            remoteRemapVisitor.Logger = Logger;
            m_sourceDocument.Accept(remoteRemapVisitor);

            UploadRemapVisitor remapVisitor = new UploadRemapVisitor(m_backgroundUploadManager, m_mediaManager, m_transferJobSessionId);
            remapVisitor.SourcePath = UploadRemapVisitor.PathType.LocalPath;
            remapVisitor.PathToMap = UploadRemapVisitor.PathType.LocalPath;
            remapVisitor.Logger = Logger;
            m_targetDocument.Accept(remapVisitor);

            // This runs after the copy's remap, so the local document takes the copy's media root
            // as it stands at the end.
            m_sourceDocument.MediaRootDirRemote = m_targetDocument.MediaRootDir;
        }

        private Document m_sourceDocument;
    }
}
