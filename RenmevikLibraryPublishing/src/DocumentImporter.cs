using System;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using DocumentBodyDownloader = Renmevik.Library.Synchronization.LocalDocumentToCreate.DocumentBodyDownloader;
using DocumentMediaDownloader = Renmevik.Library.Synchronization.LocalDocumentToCreate.DocumentMediaDownloader;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Imports a document of the back-end (Source) into a document of the device (Document, which
    /// keeps its id and media folder): its body, then its media as the synchronization brings them
    /// (a video's PreviewPD file among them), and what an offline copy adds when DownloadMedia. The
    /// copy is a new document of the library, bound to no document of the back-end.
    /// </summary>
    public class DocumentImporter : PublishingJobContractor, IDocumentImporter
    {
        public DocumentImporter(ILibrarySession librarySession)
        {
            m_librarySession = librarySession;
            State = BackgroundWorkerState.Idle;
        }

        #region IDocumentImporter Members

        public DCPReference Source { get; set; }

        public Document Document { get; set; }

        public IMediaManager MediaManager
        {
            set { m_mediaManager = value; }
        }

        public ISessionManager SessionManager { get; set; }

        public string SourceUrl
        {
            get { return Source != null ? Source.ToString() : null; }
        }

        public bool DownloadMedia { get; set; }

        #endregion

        #region PublishingJobContractor

        protected override void BookSubContractors()
        {
            ReleaseSubContractors();
            if (Source == null || Document == null)
                throw new InvalidOperationException("DocumentImporter: source and document must be set");
            m_localId = Document.Id;

            m_documentBodyDownloader = new DocumentBodyDownloader(Source, Document, m_librarySession, SessionManager);
            AddSubContractor(m_documentBodyDownloader);

            AddSubContractor(new DocumentMediaDownloader(Document, m_mediaManager));
            if (DownloadMedia)
                AddSubContractor(new LocalMediaDownloader(Document, m_mediaManager));
        }

        protected override void OnSubcontractedJobCompleted(IBackgroundWorker job)
        {
            // The body is the back-end's, with its ids.
            if (job == m_documentBodyDownloader)
            {
                Document.Id = m_localId;
                Document.RemoteDBId = -1L;
            }
            base.OnSubcontractedJobCompleted(job);
        }

        #endregion

        #region Fields

        private readonly ILibrarySession m_librarySession;
        private IMediaManager m_mediaManager;
        private DocumentBodyDownloader m_documentBodyDownloader;
        private long m_localId;

        #endregion
    }
}
