/*
 * Builds a new local document from a server document. BookSubContractors creates a temporary match
 * in the local library, keeps its document and id, and books a body downloader and a media
 * downloader over that same document. When the body downloader completes, the document gets its
 * local id back, because the downloaded body carries a different one. After the base work,
 * CommitDocument stores the document, adds its id to every local collection mapped from the server
 * collection, and loads the result into the global cache. CheckUserRequest then ends the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalDocumentToCreate
{
    /// <summary>
    /// Creates a local document from a server document in two steps, the body downloader and the
    /// media downloader, then commits it and adds it to the local collections bound to its
    /// server collection.
    /// </summary>
    public class LocalDocumentToCreateSyncJob : SynchronizationJobContractor
    {
        #region Constructor

        public LocalDocumentToCreateSyncJob(DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_remoteReference = remoteReference;
            m_localPresenterContext = localPresenterContext;
            m_remoteSessionContext = remoteSessionContext;
            this.State = BackgroundWorkerState.Enqueued;
        }

        #endregion

        #region Properties

        public override SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalDocumentToCreate; }
        }

        public override long RemoteId
        {
            get { return m_remoteReference.MatchId; }
        }

        public override DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        #endregion

        #region Overriden Methods

        protected override void DoWorkInternal()
        {
            LogHelper.LogInfo(Logger, String.Format("Executing LocalDocumentToCreateSyncJob - remote reference is {0}", m_remoteReference.MatchId));
            // The commit follows the base work, so it stores m_document as the two booked sub-jobs
            // left it.
            base.DoWorkInternal();
            CommitDocument();
            CheckUserRequest();
        }

        protected override void BookSubContractors()
        {
            // Dropping earlier sub-jobs first lets booking run again without doubling the chain;
            // each booking also makes a fresh temporary match and id.
            ReleaseSubContractors();

            // A new match of the local library gives the document its id and media folder.
            IPresenterItemMatch match = m_localPresenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(false);
            // m_localId is saved now because the body downloader overwrites m_document.Id;
            // OnSubcontractedJobCompleted restores it.
            m_document = ((PIMatch)match).Match;
            m_localId = m_document.Id;

            m_documentBodyDownloader = new DocumentBodyDownloader(m_remoteReference, m_document, m_localPresenterContext.LibrarySession, m_remoteSessionContext.SessionManager);
            AddSubContractor(m_documentBodyDownloader);

            m_documentMediaDownloader = new DocumentMediaDownloader(m_document, m_localPresenterContext.MediaManager);
            // The media downloader is the last link of the chain, booked after the body downloader
            // that fills the document it reads.
            m_documentMediaDownloader.IsEndOfChain = true;
            AddSubContractor(m_documentMediaDownloader);
        }

        protected override void ReleaseSubContractors()
        {
            base.ReleaseSubContractors();
            m_documentBodyDownloader = null;
            m_documentMediaDownloader = null;
        }

        protected override void OnSubcontractedJobCompleted(IBackgroundWorker job)
        {
            // The body is the server's, with the id the document has on the device it came from.
            if (job == m_documentBodyDownloader)
            {
                m_document.Id = m_localId;
            }
            base.OnSubcontractedJobCompleted(job);
        }

        #endregion

        #region Internal Methods

        private void CommitDocument()
        {
            try
            {
                LogHelper.LogInfo(Logger, "LocalDocumentToCreateSyncJob - committing document");
                m_localPresenterContext.LibrarySession.Commit(m_document, null);

                // All local collection records are loaded once. Each local id mapped from the
                // server collection must be among them, or First throws and the catch below wraps
                // the error.
                List<LocalCollectionRecord> collections = TxManager.Instance.LoadCollections();
                foreach (long localCollectionId in PICollection.GetRemoteCollIdsToLocalMap(new[] { m_remoteReference.CollectionId }).Values)
                {
                    LocalCollectionRecord collection = collections.First(c => c.Id == localCollectionId);
                    // The Contains check keeps the id from being added twice when a record already
                    // lists it. Only collections that change are saved and refreshed.
                    if (!collection.MatchIds.Contains(m_localId))
                    {
                        collection.MatchIds.Add(m_localId);
                        TxManager.Instance.SaveCollection(collection);
                        PICollection.UpdateSynchronizedCollection(m_localPresenterContext, localCollectionId);
                    }
                }
                // Read back with its collections into the global cache, which tells the lists shown.
                m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, m_localId));
            }
            catch (Exception ex)
            {
                // The wrapped error is logged and rethrown, so the job's failure carries this
                // message with the original as InnerException.
                Exception facade = new Exception("LocalDocumentToCreateSyncJob - Failed committing document", ex);
                LogHelper.LogException(Logger, facade);
                throw facade;
            }
        }

        #endregion

        #region Private Fields

        private DCPReference m_remoteReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        private DocumentBodyDownloader m_documentBodyDownloader;
        private DocumentMediaDownloader m_documentMediaDownloader;
        private Document m_document;
        private long m_localId;

        #endregion
    }
}
