/*
 * Brings a locally stored document up to date from its remote counterpart as a background job
 * built from two sub-contractors. The first is a DocumentBodyUpdater whose UpdatedDocument is
 * later committed; the second is a DocumentMediaDownloader that is handed that document when the
 * updater completes. BookSubContractors first locks the local match in the presenter cache and
 * blocks until its document is retrieved, watching the match's property changes so that a deletion
 * cancels the job. After the base work, DoWorkInternal commits the updated document, releases the
 * match lock, then deletes files in the document's media directory that the updated document no
 * longer references. The match, its lock flag and the retrieval wait handle are shared state that
 * ReleaseMatch and Clear tear down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using PIMatch = Renmevik.Model.LocalPresenter.PIMatch;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalDocumentToUpdate
{
    public class LocalDocumentToUpdateSyncJob : SynchronizationJobContractor
    {
        #region Constructor

        /// <summary>
        /// Create a document to update synchronization job...
        /// </summary>
        /// <param name="localReference">Local document reference...</param>
        /// <param name="remoteReference">Remote Document reference...</param>
        /// <param name="localPresenterContext">local presenter context...</param>
        /// <param name="remoteSessionContext">remote session context...</param>
        public LocalDocumentToUpdateSyncJob(DCPReference localReference, DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference = localReference;
            m_remoteReference = remoteReference;
            m_localPresenterContext = localPresenterContext;
            m_remoteSessionContext = remoteSessionContext;

            // A new job starts as Enqueued; no match is loaded or locked until BookSubContractors
            // runs.
            this.State = BackgroundWorkerState.Enqueued;
        }

        #endregion

        #region Properties

        public override SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalDocumentToUpdate; }
        }

        public override long LocalId
        {
            get { return m_localReference.MatchId; }
        }

        public override DCPReference LocalReference
        {
            get { return m_localReference; }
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
            LogHelper.LogInfo(Logger, String.Format("Executing LocalDocumentToUpdateSyncJob - Local reference is {0}, remote counterpart reference is {1}", m_localReference.MatchId, m_remoteReference.MatchId));
            base.DoWorkInternal();
            // CommitDocument reads m_documentBodyUpdater.UpdatedDocument, so it relies on the body
            // updater having produced a document by the time base.DoWorkInternal returns; it also
            // releases the match lock before any media file is touched.
            CommitDocument();

            // Check if we've been asked to stop before going for media deletion as well
            CheckUserRequest();

            // if no sync job references mount path, this action is safe
            EraseUnreferencedMedias();

            // Check if we've been asked to stop
            CheckUserRequest();
        }

        /// <summary>
        /// Clear tears down the same state as ReleaseSubContractors. ReleaseMatch returns at once
        /// when the match is already gone, so calling Clear after a commit does nothing further to
        /// the match.
        /// </summary>
        public override void Clear(bool nuke)
        {
            if (m_documentRetrievedWaitHandle != null)
            {
                m_documentRetrievedWaitHandle.Close();
                m_documentRetrievedWaitHandle.Dispose();
                m_documentRetrievedWaitHandle = null;
            }

            ReleaseMatch(false);
            base.Clear(nuke);
        }

        protected override void BookSubContractors()
        {
            // Releasing first drops any updaters, wait handle and match left from an earlier
            // booking, so a re-booking starts by taking the lock afresh.
            ReleaseSubContractors();

            // Load the local document
            LoadLocalDocument();

            // Create the document body updater
            m_documentBodyUpdater = new DocumentBodyUpdater(m_remoteReference, m_localReference.MatchId, m_localPresenterContext.LibrarySession, m_remoteSessionContext.SessionManager);
            // The body updater is added before the media downloader; the downloader has no
            // document until OnSubcontractedJobCompleted hands it the body updater's result.
            base.AddSubContractor(m_documentBodyUpdater);

            // Create the document media updater
            m_documentMediaDownloader = new DocumentMediaDownloader(m_localPresenterContext.MediaManager);
            m_documentMediaDownloader.IsEndOfChain = true;
            base.AddSubContractor(m_documentMediaDownloader);
        }

        protected override void ReleaseSubContractors()
        {
            base.ReleaseSubContractors();

            if (m_documentRetrievedWaitHandle != null)
            {
                m_documentRetrievedWaitHandle.Close();
                m_documentRetrievedWaitHandle.Dispose();
                m_documentRetrievedWaitHandle = null;
            }

            ReleaseMatch(false);
            m_documentBodyUpdater = null;
            m_documentMediaDownloader = null;
        }

        protected override void OnSubcontractedJobCompleted(IBackgroundWorker job)
        {
            // Assigning the document before calling the base handler means the downloader already
            // holds the updated document when the base reacts to the completion.
            if (job == m_documentBodyUpdater)
            {
                // update document so next job can proceed
                m_documentMediaDownloader.Document = (IDocument)m_documentBodyUpdater.UpdatedDocument;
            }

            base.OnSubcontractedJobCompleted(job);
        }

        #endregion

        #region Internal Methods

        private bool LoadLocalDocument()
        {
            try
            {
                LogHelper.LogInfo(Logger, "LocalDocumentToUpdateSyncJob - loading match");

                // Match might be null...
                if (m_match == null)
                {
                    // The match is found or created in the global presenter cache. A match already
                    // locked makes the job fail with LocalDocumentIsLocked instead of waiting for
                    // the lock.
                    m_match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PIMatch;

                    if (m_match.IsLocked == true)
                    {
                        // Not available right now...
                        m_match = null;
                        throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentIsLocked);
                    }

                    m_match.AquireLock();
                    // m_ismyLock records that this job took the lock, so ReleaseMatch only
                    // releases a lock this job acquired.
                    m_ismyLock = true;

                    // Monitor IsRetrieved && State...
                    m_match.PropertyChanged += OnMatchPropertyChanged;
                }

                if (m_match != null && m_match.State == PresenterItemStateEnum.Deleted)
                {
                    LogHelper.LogWarning(Logger, "LocalDocumentToUpdateSyncJob - match state has state 'Deleted'");
                    throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted, null);
                }

                if (m_documentRetrievedWaitHandle == null)
                {
                    // The handle starts signalled when the document is already retrieved. As a
                    // manual-reset handle it stays signalled once OnMatchPropertyChanged sets it,
                    // so the WaitOne below returns at once in either case.
                    m_documentRetrievedWaitHandle = new EventWaitHandle(m_match.IsRetrieved, EventResetMode.ManualReset);
                }

                m_document = m_match.Match;

                if (m_document == null)
                {
                    // Waiting for the document to be retrieved...
                    m_documentRetrievedWaitHandle.WaitOne();

                    // The property handler also sets the handle when the match turns Deleted, so
                    // after waking the state is checked again to tell a deletion from a completed
                    // retrieval.
                    if (m_match.State == PresenterItemStateEnum.Deleted)
                    {
                        throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted, null);
                    }
                }

                // At this point document should be fully loaded
                m_document = m_match.Match;

                LogHelper.LogInfo(Logger, String.Format("LocalDocumentToUpdateSyncJob - Local reference is {0}, remote counterpart reference is {1}", m_document.Id, m_document.RemoteDBId));

                SynchronizationJobStatus jobStatus = new SynchronizationJobStatus();
                jobStatus.Job = this;
                m_match.JobStatus = jobStatus;
            }
            catch (Exception ex)
            {
                // Every failure, including the SynchronizationException codes above, is rethrown
                // as the inner exception of a plain Exception, so callers must look at
                // InnerException to see the code.
                Exception facade = new Exception("LocalDocumentToUpdateSyncJob - unable to load match", ex);
                LogHelper.LogException(Logger, facade);
                throw facade;
            }

            return true;
        }

        private void OnMatchPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handle is set on any IsRetrieved change notification; the new value itself is
            // not checked here.
            if (BindableObject.IsProperty(sender, e, "IsRetrieved") == true)
            {
                if (m_documentRetrievedWaitHandle != null)
                {
                    m_documentRetrievedWaitHandle.Set();
                }
            }
            else if (BindableObject.IsProperty(sender, e, "State") == true)
            {
                if (m_match != null && m_match.State == PresenterItemStateEnum.Deleted)
                {
                    LogHelper.LogWarning(Logger, "LocalDocumentToUpdateSyncJob - match state has switched to 'Deleted' --> Cancel job");
                    // A deleted match cancels the job and also wakes a LoadLocalDocument blocked
                    // in WaitOne, which then finds the Deleted state and throws.
                    this.Cancel();

                    if (m_documentRetrievedWaitHandle != null)
                    {
                        m_documentRetrievedWaitHandle.Set();
                    }
                }
            }
        }

        private void CommitDocument()
        {
            try
            {
                LogHelper.LogInfo(Logger, "LocalDocumentToUpdateSyncJob - committing document");

                // Commit document...
                m_localPresenterContext.LibrarySession.Commit(m_documentBodyUpdater.UpdatedDocument, null);

                // Book the new version...
                m_match.ResetMatch(false);

                // make sure we force a call to Document to reload the data
                IDocument doc = m_match.Match;

                // Release match...
                ReleaseMatch(false);
            }
            catch (Exception ex)
            {
                Exception facade = new Exception("LocalDocumentToUpdateSyncJob - Failed committing document", ex);
                LogHelper.LogException(Logger, facade);
                throw facade;
            }
        }

        private void ReleaseMatch(bool rollback)
        {
            try
            {
                if (m_match == null)
                    return; // already cleaned up

                // Only a rollback resets the match with true; every call in this class passes
                // false.
                if (rollback == true)
                {
                    m_match.ResetMatch(true);
                }

                if (m_ismyLock == true)
                {
                    m_match.ReleaseLock();
                    m_ismyLock = false;
                }

                // Unsubscribing and nulling m_match make later calls return at the null check, so
                // CommitDocument, ReleaseSubContractors and Clear can each call this in turn.
                m_match.PropertyChanged -= OnMatchPropertyChanged;
                m_match.JobStatus = null;
                m_match = null;
            }
            catch (Exception ex)
            {
                Exception facade = new Exception("LocalDocumentToUpdateSyncJob - Failed releasing document", ex);
                LogHelper.LogException(Logger, facade);
                throw facade;
            }
        }

        private void EraseUnreferencedMedias()
        {
            try
            {
                // New version of the document updated with local media paths
                MediaListerVisitor mediaLister = new MediaListerVisitor(this.m_localPresenterContext.MediaManager);
                (m_documentBodyUpdater.UpdatedDocument as Document).Accept(mediaLister);

                // The media directory comes from the document as loaded before the update, while
                // the keep-list comes from the updated one. A relative MediaRootDir is resolved
                // through the media manager.
                string mediaDir = (m_document as Document).MediaRootDir;
                if (!Path.IsPathRooted(mediaDir))
                {
                    mediaDir = this.m_localPresenterContext.MediaManager.GetFullPath(mediaDir);
                }
                // Directory.EnumerateFiles without a search option lists only the top level of the
                // directory, so files in subfolders are never considered.
                IEnumerable<string> filesInDir = Directory.EnumerateFiles(mediaDir);

                foreach (string fileFullPath in filesInDir)
                {
                    string fileName = Path.GetFileName(fileFullPath);

                    // File is not on the referenced list...
                    if (!mediaLister.MediaList.Contains(fileName) )
                    {
                        // Matching is by bare file name with List.Contains, which compares
                        // case-sensitively. For example, with clip.mp4 and old.jpg on disk and
                        // only clip.mp4 listed, old.jpg is deleted.
                        File.Delete(fileFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one logs the exception and swallows it, so a
                // failed deletion stops the remaining deletions without failing the job.
                Exception facade = new Exception("LocalDocumentToUpdateSyncJob - Failed to erase unreferenced media", ex);
                LogHelper.LogException(Logger, facade);
            }
        }

        #endregion

        #region Private Fields

        private DCPReference m_remoteReference;
        private DCPReference m_localReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        /// <summary>
        /// Created by each BookSubContractors call and set back to null by ReleaseSubContractors.
        /// </summary>
        private DocumentBodyUpdater m_documentBodyUpdater = null;
        private DocumentMediaDownloader m_documentMediaDownloader = null;
        private PIMatch m_match = null;
        /// <summary>
        /// Holds the local document as it was loaded, before the update; EraseUnreferencedMedias
        /// reads its MediaRootDir.
        /// </summary>
        private IDocument m_document = null;

        // Monitoring document load...
        private EventWaitHandle m_documentRetrievedWaitHandle;
        private bool m_ismyLock;

        #endregion
    }
}
