/*
 * Publishes a device document to the server. BookSubContractors locks the match and makes a server
 * copy of its document. It then books, in order, a settings retriever for the personal channel, a
 * media converter writing into a temp folder, a media uploader into the first mapped collection,
 * and a body updater over all mapped collections. When the retriever completes, its encoding and
 * thumbnail settings go to the converter. After the base work, the local document takes the body
 * updater's sync data, converted files are cleared and the lock is released. A failure resets the
 * match, and Clear releases the lock in any case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;
using DocumentBodyUpdater = Renmevik.Library.Synchronization.RemoteDocumentToUpdate.DocumentBodyUpdater;

namespace Renmevik.Library.Synchronization.RemoteDocumentToCreate
{
    /// <summary>
    /// Creates on the server a document of the device: its media are converted to the channel's
    /// encodings (settings retriever, converter), uploaded into its first synchronized collection
    /// (uploader), and a copy of the document with the uploaded addresses is sent (body updater);
    /// the local document then keeps its new remote id and addresses.
    /// </summary>
    public class RemoteDocumentToCreateSyncJob : SynchronizationJobContractor
    {
        private const string TmpDirectoryName = "RemoteToCreateSyncConversion";

        public RemoteDocumentToCreateSyncJob(DCPReference localReference, DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference = localReference;
            m_remoteReference = remoteReference;
            m_localPresenterContext = localPresenterContext;
            m_remoteSessionContext = remoteSessionContext;
            State = BackgroundWorkerState.Idle;
        }

        #region ISynchronizationJob Members

        public override SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.RemoteDocumentToCreate; }
        }

        public override long LocalId
        {
            get { return m_localReference.MatchId; }
        }

        public override DCPReference LocalReference
        {
            get { return m_localReference; }
        }

        public override DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        #endregion

        protected override void BookSubContractors()
        {
            ReleaseSubContractors();
            // Loading comes first because it locks the match; ReleaseDocument frees it after
            // success or from Clear.
            LoadDocument();

            Dictionary<long, long> targetCollections = m_localPresenterContext.LibrarySession.GetCollectionIdMappingForDocument(m_localDocument.Id);
            // Booking fails with a plain Exception when the mapping is null or empty, since the
            // uploader needs a collection id.
            if (targetCollections == null || targetCollections.Count == 0)
            {
                throw new Exception("RemoteDocumentToCreateSyncJob - the document is in no synchronized collection");
            }
            long[] collectionIds = new long[targetCollections.Count];
            // Only the mapping's values are used: collectionIds[0] is the upload target, and the
            // whole array goes to the body updater.
            targetCollections.Values.CopyTo(collectionIds, 0);

            m_remoteDocument = m_localPresenterContext.LibrarySession.Factory.CreateDocument();
            m_localDocument.DeepCopyTo(m_remoteDocument);
            // The visitor is applied to the local document only, after DeepCopyTo has filled the
            // copy.
            m_localDocument.Accept(new MapRemoteToLocalVisitor(m_localPresenterContext.MediaManager));

            m_conversionSettingsRetriever = new ConversionSettingsRetriever(TxManager.Instance.PersonalChannelId, m_remoteSessionContext.SessionManager);
            AddSubContractor(m_conversionSettingsRetriever);

            string tmpConversionDir = Path.Combine(Path.GetTempPath(), TmpDirectoryName);
            // CreateDirectory does nothing when the folder already exists, so every run uses the
            // same conversion folder under the system temp path.
            Directory.CreateDirectory(tmpConversionDir);
            m_documentMediaConverter = new DocumentMediaConverter(m_localDocument, m_remoteDocument, m_localPresenterContext.MediaManager);
            m_documentMediaConverter.ConvertVideos = true;
            // Videos are converted and thumbnails are not. The converter and the uploader each get
            // a WorkLoad of 20, ten times the body updater's 2.
            m_documentMediaConverter.ConvertThumbnails = false;
            m_documentMediaConverter.DestinationFolder = tmpConversionDir;
            m_documentMediaConverter.WorkLoad = 20F;
            AddSubContractor(m_documentMediaConverter);

            m_documentMediaUploader = new DocumentMediaUploader(m_localDocument, m_remoteDocument, m_localPresenterContext.MediaManager, collectionIds[0], m_remoteSessionContext.SessionManager, BackgroundUploadManager.Instance);
            m_documentMediaUploader.WorkLoad = 20F;
            AddSubContractor(m_documentMediaUploader);

            m_documentBodyUpdater = new DocumentBodyUpdater(m_remoteDocument, collectionIds, m_remoteSessionContext.SessionManager, true);
            m_documentBodyUpdater.WorkLoad = 2F;
            AddSubContractor(m_documentBodyUpdater);
        }

        protected override void DoWorkInternal()
        {
            LogInfo(String.Format("Executing RemoteDocumentToCreateSyncJob - Document localId: {0}", m_localReference.MatchId));
            base.DoWorkInternal();
            // UpdateSyncData is read only now, after the base work, and stored on the local
            // document before its lock is released.
            m_localPresenterContext.LibrarySession.UpdateDocumentWithSynchData(m_localDocument, m_documentBodyUpdater.UpdateSyncData);
            // Converted files are removed only on this success path; ReleaseDocument then clears
            // the lock and the job status.
            m_documentMediaConverter.ClearFiles();
            ReleaseDocument();
            CheckUserRequest();
        }

        protected override void OnSubcontractedJobCompleted(IBackgroundWorker job)
        {
            if (job == m_conversionSettingsRetriever)
            {
                // The retriever is booked ahead of the converter, so its settings are passed on in
                // this handler.
                m_documentMediaConverter.EncodingProfiles = m_conversionSettingsRetriever.UploaderSettings.EncodingProfiles;
                m_documentMediaConverter.ThumbnailSettings = m_conversionSettingsRetriever.UploaderSettings.ThumbnailSettings;
            }
            base.OnSubcontractedJobCompleted(job);
        }

        /// <summary>
        /// A failed run leaves the local document as it is in the store.
        /// </summary>
        protected override void HandleAsyncException(Exception ex)
        {
            if (m_match != null)
            {
                m_match.ResetMatch(true);
            }
            base.HandleAsyncException(ex);
        }

        public override void Clear(bool nuke)
        {
            base.Clear(nuke);
            ReleaseDocument();
        }

        private void LoadDocument()
        {
            m_match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PIMatch;
            // A match already marked Deleted counts as gone.
            if (m_match == null || m_match.State == PresenterItemStateEnum.Deleted)
            {
                throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted);
            }
            if (m_match.IsLocked)
            {
                // m_match is cleared before throwing, so ReleaseDocument does not release a lock
                // held elsewhere.
                m_match = null;
                throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentIsLocked);
            }
            m_match.AquireLock();
            m_localDocument = m_match.Match;
            // The job status ties the match to this job until ReleaseDocument clears it.
            SynchronizationJobStatus jobStatus = new SynchronizationJobStatus();
            jobStatus.Job = this;
            m_match.JobStatus = jobStatus;
        }

        private void ReleaseDocument()
        {
            // Returns early when nothing is held, so the call from Clear after a successful
            // DoWorkInternal does nothing.
            if (m_match == null)
            {
                return;
            }
            m_match.ReleaseLock();
            m_match.JobStatus = null;
            m_match = null;
        }

        private DCPReference m_localReference;
        private DCPReference m_remoteReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        private ConversionSettingsRetriever m_conversionSettingsRetriever;
        private DocumentMediaConverter m_documentMediaConverter;
        private DocumentMediaUploader m_documentMediaUploader;
        private DocumentBodyUpdater m_documentBodyUpdater;
        private PIMatch m_match;
        private Document m_localDocument;
        private Document m_remoteDocument;
    }
}
