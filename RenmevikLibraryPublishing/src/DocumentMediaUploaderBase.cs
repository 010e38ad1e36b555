using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Uploads the media of a document into a collection of the back-end with the device's upload
    /// manager, then maps the document's paths to the uploaded files.
    /// </summary>
    public abstract class DocumentMediaUploaderBase : BackgroundTransferJobContractor
    {
        protected DocumentMediaUploaderBase(Document targetDocument, IMediaManager mediaManager, long targetCollectionId, ISessionManager sessionManager, IBackgroundUploadManager backgroundUploadManager)
            : base(backgroundUploadManager ?? BackgroundUploadManager.Instance)
        {
            m_targetDocument = targetDocument;
            m_mediaManager = mediaManager;
            m_targetCollectionId = targetCollectionId;
            m_sessionManager = sessionManager;
            m_backgroundUploadManager = backgroundUploadManager ?? BackgroundUploadManager.Instance;
        }

        protected Document m_targetDocument;
        protected IMediaManager m_mediaManager;
        protected long m_targetCollectionId;
        protected ISessionManager m_sessionManager;
        protected IBackgroundUploadManager m_backgroundUploadManager;
    }
}
