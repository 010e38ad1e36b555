using System;
using System.IO;
using System.Linq;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using DocumentBodyUpdater = Renmevik.Library.Synchronization.RemoteDocumentToUpdate.DocumentBodyUpdater;
using DocumentMediaConverter = Renmevik.Library.Synchronization.RemoteDocumentToCreate.DocumentMediaConverter;
using DocumentMediaUploader = Renmevik.Library.Synchronization.RemoteDocumentToCreate.DocumentMediaUploader;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Publishes a local document as a new document of a collection of a channel: a copy of it,
    /// with the destination keywords added, has its media converted to the channel's encodings
    /// (ConvertVideos, ConvertThumbnails), checked against the channel's free quota, uploaded into
    /// the collection, and is then sent to the back-end. The source document is left as it is,
    /// but for one bound to no document of the back-end published into a collection the device
    /// synchronizes: it is recorded as that document (as a synchronization's upload records it),
    /// so the next synchronization does not bring the published copy back as another match.
    /// </summary>
    public class DocumentPublisher : PublishingJobContractor, IDocumentPublisher
    {
        private const string TmpDirectoryName = "DocumentPublisherConversion";

        public DocumentPublisher()
        {
            ConvertVideos = true;
            State = BackgroundWorkerState.Idle;
        }

        #region IDocumentPublisher Members

        public Document Document { get; set; }

        public IMediaManager MediaManager
        {
            set { m_mediaManager = value; }
        }

        public ILibrarySession LibrarySession
        {
            set { m_librarySession = value; }
        }

        public bool ConvertThumbnails { get; set; }

        public bool ConvertVideos { get; set; }

        /// <summary>
        /// The published document's reference on the back-end ("channel/collection/document").
        /// </summary>
        public string RemoteDocumentURL { get; private set; }

        public long TargetCollection { get; set; }

        public long ChannelId { get; set; }

        public KeywordList Keywords { get; set; }

        public ISessionManager SessionManager { get; set; }

        #endregion

        #region PublishingJobContractor

        protected override void BookSubContractors()
        {
            ReleaseSubContractors();
            if (Document == null || m_librarySession == null || m_mediaManager == null || SessionManager == null)
                throw new InvalidOperationException("DocumentPublisher: document, library session, media manager and session must be set");
            RemoteDocumentURL = null;

            // The working copy takes the remote addresses the transfers give; the published copy
            // is a new document of the back-end, with the destination keywords.
            m_workingDocument = m_librarySession.Factory.CreateDocument();
            Document.DeepCopyTo(m_workingDocument);
            m_workingDocument.Accept(new Renmevik.Library.Synchronization.RemoteDocumentToCreate.MapRemoteToLocalVisitor(m_mediaManager));
            m_publishedDocument = m_librarySession.Factory.CreateDocument();
            Document.DeepCopyTo(m_publishedDocument);
            m_publishedDocument.RemoteDBId = -1L;
            m_publishedDocument.Uuid = Guid.NewGuid();
            m_workingDocument.Uuid = m_publishedDocument.Uuid;
            if (Keywords != null)
            {
                if (m_publishedDocument.Keywords == null)
                    m_publishedDocument.Keywords = new KeywordList();
                foreach (Keyword keyword in Keywords)
                {
                    if (!m_publishedDocument.Keywords.Contains(keyword))
                        m_publishedDocument.Keywords.Add(keyword);
                }
            }

            m_conversionSettingsRetriever = new ConversionSettingsRetriever(ChannelId, SessionManager);
            AddSubContractor(m_conversionSettingsRetriever);

            m_conversionFolder = Path.Combine(Path.GetTempPath(), TmpDirectoryName, Id.ToString("N"));
            Directory.CreateDirectory(m_conversionFolder);
            m_documentMediaConverter = new DocumentMediaConverter(m_workingDocument, m_publishedDocument, m_mediaManager);
            m_documentMediaConverter.ConvertVideos = ConvertVideos;
            m_documentMediaConverter.ConvertThumbnails = ConvertThumbnails;
            m_documentMediaConverter.DestinationFolder = m_conversionFolder;
            m_documentMediaConverter.WorkLoad = 20F;
            AddSubContractor(m_documentMediaConverter);

            // After the conversion, which gives the copy the size of its converted media.
            AddSubContractor(new QuotaValidator(m_publishedDocument, ChannelId, SessionManager));

            var documentMediaUploader = new DocumentMediaUploader(m_workingDocument, m_publishedDocument, m_mediaManager, TargetCollection, SessionManager, BackgroundUploadManager.Instance);
            documentMediaUploader.WorkLoad = 20F;
            AddSubContractor(documentMediaUploader);

            m_documentBodyUpdater = new DocumentBodyUpdater(m_publishedDocument, new[] { TargetCollection }, SessionManager, true);
            m_documentBodyUpdater.WorkLoad = 2F;
            AddSubContractor(m_documentBodyUpdater);
        }

        protected override void DoWorkInternal()
        {
            LogInfo(string.Format("Publishing document {0} into collection {1} of channel {2}", Document != null ? Document.Name : null, TargetCollection, ChannelId));
            try
            {
                base.DoWorkInternal();
                RemoteDocumentURL = new DCPReference(ChannelId, TargetCollection, m_documentBodyUpdater.UpdateSyncData.DocumentId).ToString();
                if (Document.RemoteDBId <= 0 && TxManager.Instance.LoadCollections().Any(c => c.RemoteDBId == TargetCollection))
                    m_librarySession.UpdateDocumentWithSynchData(Document, m_documentBodyUpdater.UpdateSyncData);
            }
            finally
            {
                if (m_conversionFolder != null && Directory.Exists(m_conversionFolder))
                    Directory.Delete(m_conversionFolder, true);
            }
        }

        protected override void OnSubcontractedJobCompleted(IBackgroundWorker job)
        {
            if (job == m_conversionSettingsRetriever)
            {
                m_documentMediaConverter.EncodingProfiles = m_conversionSettingsRetriever.UploaderSettings.EncodingProfiles;
                m_documentMediaConverter.ThumbnailSettings = m_conversionSettingsRetriever.UploaderSettings.ThumbnailSettings;
            }
            base.OnSubcontractedJobCompleted(job);
        }

        #endregion

        #region Fields

        private IMediaManager m_mediaManager;
        private ILibrarySession m_librarySession;
        private Document m_workingDocument;
        private Document m_publishedDocument;
        private string m_conversionFolder;
        private ConversionSettingsRetriever m_conversionSettingsRetriever;
        private DocumentMediaConverter m_documentMediaConverter;
        private DocumentBodyUpdater m_documentBodyUpdater;

        #endregion
    }
}
