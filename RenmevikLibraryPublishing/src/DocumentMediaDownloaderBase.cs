using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Downloads the media of a document with the device's download manager, then points the
    /// document at the downloaded files.
    /// </summary>
    public abstract class DocumentMediaDownloaderBase : BackgroundTransferJobContractor
    {
        protected DocumentMediaDownloaderBase(Document document, IMediaManager mediaManager)
            : this(document, mediaManager, BackgroundDownloadManager.Instance)
        {
        }

        protected DocumentMediaDownloaderBase(Document document, IMediaManager mediaManager, IBackgroundDownloadManager downloadManager)
            : base(downloadManager)
        {
            m_document = document;
            m_mediaManager = mediaManager;
            m_backgroundDownloadManager = downloadManager;
        }

        public Document Document
        {
            get { return m_document; }
            set { m_document = value; }
        }

        /// <summary>Where the files go; the visitors use the document's media root when null.</summary>
        public string DestinationFolder { get; set; }

        protected Document m_document;
        protected IMediaManager m_mediaManager;
        protected IBackgroundDownloadManager m_backgroundDownloadManager;
    }
}
