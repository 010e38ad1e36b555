/*
 * Uploads a document's media through the background upload manager on top of the base uploader.
 * The transfer session is opened with the target document's Uuid, the collection id, the session
 * token and the source document's remote media root. Jobs are queued by walking the target
 * document with MediaUploadVisitor, and the uploader registers for every job in its session. Path
 * remapping combines both documents: local paths are remapped on the target, then missing remote
 * paths are filled in, then remote paths are remapped from the source.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate;

/// <summary>
/// Use specific builder
/// </summary>
public class DocumentMediaUploader : DocumentMediaUploaderBase
{
    Document m_sourceDocument = null;

    public DocumentMediaUploader(Document srcDocument, Document targetDocument, IMediaManager mediaManager, long collectionId, ISessionManager sessionManager, IBackgroundUploadManager backgroundUploadManager)
        : base(targetDocument, mediaManager, collectionId, sessionManager, backgroundUploadManager)
    {
        m_sourceDocument = srcDocument;
    }

    // OpenTransferSession
    protected override void OpenTransferSession()
    {
        // The remote media root comes from the source document, while the Uuid comes from the
        // target.
        var remotePath = (m_sourceDocument as IDocument).MediaRootDirRemote;

        m_backgroundUploadManager.OpenSession(m_transferJobSessionId,
                                              m_targetDocument.Uuid,
                                              m_targetCollectionId,
                                              m_sessionManager.SecurityToken,
                                              remotePath);
    }

    // Visitor Mode: the visitor is specialized. It is a friend.
    protected override void QueueTransferJobs()
    {
        // The UI culture is set on the worker thread before the visitor creates jobs and their
        // descriptions.
        this.EnsureThreadUICulture();

        var visitor = new MediaUploadVisitor(m_backgroundUploadManager, m_mediaManager, m_transferJobSessionId);
        visitor.Logger = this.Logger;

        // Visit document (+TTO)
        m_targetDocument.Accept(visitor);

        // Register to queued conversion jobs
        RegisterToJobsInSession(m_transferJobSessionId);
    }

    protected override void RemapMediaPaths()
    {
        // Set local media files
        var remapVisitor = new UploadRemapVisitor(m_backgroundUploadManager, m_mediaManager, m_transferJobSessionId);
        remapVisitor.SourcePath = UploadRemapVisitor.PathType.LocalPath;
        remapVisitor.PathToMap = UploadRemapVisitor.PathType.LocalPath;
        remapVisitor.Logger = Logger;
        // The order matters: local paths are remapped before CopyRemoteToLocalVisitor runs over
        // the same target document.
        m_targetDocument.Accept(remapVisitor);

        // Fill in potentially missing remote media path
        CopyRemoteToLocalVisitor visitor = new CopyRemoteToLocalVisitor(m_mediaManager);
        m_targetDocument.Accept(visitor);


        // Set remote media files
        var remoteRemapVisitor = new UploadRemapVisitor(m_backgroundUploadManager, m_mediaManager, m_transferJobSessionId);
        remoteRemapVisitor.SourcePath = UploadRemapVisitor.PathType.RemotePath;
        remoteRemapVisitor.PathToMap = UploadRemapVisitor.PathType.RemotePath;
        remoteRemapVisitor.Logger = Logger;
        // This is the only pass over the source document; the other two passes use the target.
        m_sourceDocument.Accept(remoteRemapVisitor);
    }
}
