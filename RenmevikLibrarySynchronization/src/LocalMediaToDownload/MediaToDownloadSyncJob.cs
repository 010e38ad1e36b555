using System;
using System.Threading;
using System.ComponentModel;

using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Component.ReporterLib;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Controls;
using Renmevik.Library.Publishing;
using Renmevik.Library.Synchronization.LocalDocumentToCreate;

namespace Renmevik.Library.Synchronization.LocalMediaToDownload
{
    /// <summary>
    /// MediaToDownloadSyncJob is responsible for scheduling media downloads 
    /// for the specified document to match with it's remote couterpart
    ///
    /// Job chainning:
    /// 
    /// MediaToDownloadSyncJob(local)
    /// ---- BackgroundDownload(media) -----
    /// </summary>
    public class MediaToDownloadSyncJob : SynchronizationJobContractor
    {
       #region data members

        /// <summary>
        /// The local presenter context
        /// </summary>
        IPresenterContext m_localPresenterContext;

        /// <summary>
        /// The document's remote media sync job
        /// </summary>
        DocumentMediaDownloader m_documentMediaDownloader;

        /// <summary>
        /// Local reference to the match
        /// </summary>
        DCPReference m_localReference;

        /// <summary>
        /// Local match objet
        /// </summary>
        PIMatch m_match;

        /// <summary>
        ///  local document object
        /// </summary>
        IDocument m_document;

        /// <summary>
        /// Event mapping document retreived event
        /// </summary>
        EventWaitHandle m_documentRetrievedWaitHandle;

        #endregion

        #region constructors and initializers
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaToDownloadSyncJob"/> class.
        /// </summary>
        /// <param name="localReference">The local document reference.</param>
        /// <param name="localPresenterContext">The local presenter context.</param>
        public MediaToDownloadSyncJob(DCPReference localReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            // The wait handle must exist before LoadMatch runs, because LoadMatch sets it once the
            // match's document is available.
            m_localReference = localReference;
            m_localPresenterContext = localPresenterContext;
            m_documentRetrievedWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            LoadMatch();
            // State is forced to NotReady after LoadMatch, so even a match that loaded at once
            // leaves the job not ready here.
            State = BackgroundWorkerState.NotReady; // will be rady when both remote and local docs are loaded
        }
        #endregion

        #region 'SynchronizationJobContractor' members

        /// <summary>
        /// Returns the type of the job.
        /// </summary>
        /// <value>The type of the job.</value>
        public override SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.MediaToDownload; }
        }

        /// <summary>
        /// Returns the ID of the local document
        /// </summary>
        /// <value>The ID.</value>
        public override long LocalId
        {
            // The job is identified by the match id of its local reference, not by a separate job
            // id.
            get { return m_localReference.MatchId; }
        }

        public override DCPReference LocalReference
        {
            get
            {
                return m_localReference;
            }
        }


        /// <summary>
        /// Does this job's work
        /// </summary>
        protected override void DoWorkInternal()
        {
            base.DoWorkInternal();

            // Committing marks the media as local only after the base work, which runs the booked
            // media downloader, has returned.
            CommitDocument();
            // Checked after the commit, so a cancel at this point leaves the media already flagged
            // local in the database.
            CheckUserRequest();
        }


        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear(bool nuke)
        {
            // Clear may run more than once; the null check and the reset to null keep the handle
            // from being closed twice.
            if (m_documentRetrievedWaitHandle != null)
            {
                m_documentRetrievedWaitHandle.Close();
                m_documentRetrievedWaitHandle.Dispose();
                m_documentRetrievedWaitHandle = null;
            }

            // Unsubscribes from the match and detaches the job status, so the cache item no longer
            // points at this job.
            ReleaseMatch();

            base.Clear(nuke);
        }

        /// <summary>
        /// Books the sub contractors
        /// </summary>
        protected override void BookSubContractors()
        {
            // Booking can repeat, so earlier sub contractors are dropped first to avoid queuing
            // the media downloads twice.
            ReleaseSubContractors();

            // m_document is cast to Document; an IDocument of another type reaches the downloader
            // as null.
            m_documentMediaDownloader = new DocumentMediaDownloader(m_document as Document, m_localPresenterContext.MediaManager);
            // The media downloader is the last link in this job's chain.
            m_documentMediaDownloader.IsEndOfChain = true;

            AddSubContractor(m_documentMediaDownloader);
        }

        /// <summary>
        /// Releases the sub contractors.
        /// </summary>
        protected override void ReleaseSubContractors()
        {
            base.ReleaseSubContractors();
            m_documentMediaDownloader = null;
        }
        #endregion

        #region implementation

        /// <summary>
        /// This methods loads the local match.
        /// It sets up the necessary condition for it to start synchronizing
        /// </summary>
        bool LoadMatch()
        {
            try
            {
                LogHelper.LogInfo(Logger, "MediaToDownloadSyncJob: loading match");

                // Get the match
                if (m_match == null)
                {
                    // The cache item is looked up or created for the local reference; the handler
                    // below then retries loading on each "IsRetrieved" change.
                    m_match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PIMatch;
                    // subscribe to property changed events for 'IsRetrieved' and 'State'
                    m_match.PropertyChanged += OnMatchPropertyChanged;
                }

                // throw an exception if the document has been deleted
                if (m_match != null && m_match.State == PresenterItemStateEnum.MetaDeleted)
                {
                    LogHelper.LogWarning(Logger, "MediaToDownloadSyncJob - match state has state 'Deleted'");
                    // Thrown inside the try, so the catch only logs it and the method still
                    // returns true.
                    throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted);
                }

                // Got the match, retrieve the match, break if match is not yet retrieved
                m_document = m_match.Match;

                // The match is not retrieved yet; returning early leaves the wait handle unset
                // until an "IsRetrieved" change calls this again.
                if (m_document == null)
                    return false;

                // Attach this job's status to the match
                SynchronizationJobStatus resyncJobStatus = new SynchronizationJobStatus();
                resyncJobStatus.Job = this;
                // Links the match to this job so the job's status can be read from the match;
                // ReleaseMatch clears it.
                m_match.JobStatus = resyncJobStatus;

                m_document = m_match.Match;
                // Manual reset, so once set it stays signalled for every later waiter.
                m_documentRetrievedWaitHandle.Set();
            }
            catch (Exception e)
            {
                Exception e2 = new Exception("MediaToDownloadSyncJob: unable to load match", e);
                LogHelper.LogException(Logger, e2);
            }
			// True is also returned after a logged exception, so callers cannot tell a failed load
			// from a finished one.
			return true;
        }

        /// <summary>
        /// Called when [match property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnMatchPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // retry
            if (BindableObject.IsProperty(sender, e, "IsRetrieved"))
            {
                // Runs on the thread that raised the property change, not on the job's worker
                // thread.
                LoadMatch();
            }
            else if (BindableObject.IsProperty(sender, e, "State") && m_match.State == PresenterItemStateEnum.MetaDeleted)
            {
                // if the match is marked as deleted --> cancel the sync job
                LogHelper.LogInfo(Logger, "MediaToDownloadSyncJob: match state has switched to 'Deleted' --> Cancel job");
                // A deletion seen after the job was built cancels it instead of throwing.
                Cancel();
            }
        }

        /// <summary>
        /// Commits the document.
        /// Update the local-document property (on the local DB)
        /// (Declare this document local)
        /// </summary>
        private void CommitDocument()
        {
            try
            {
                LogHelper.LogInfo(Logger, "MediaToDownloadSyncJob: committing document");
                // Setting the flag before UpdateDB is needed, since UpdateDB writes the Media
                // properties to the local database.
                m_match.MediaAreLocal = true;
                m_match.UpdateDB(Renmevik.Model.Presenter.PresenterItemPropertyEnum.Media);
                // The match is released only after a successful write; on failure it stays
                // subscribed until Clear runs.
                ReleaseMatch();
            }
            catch (Exception e1)
            {
                Exception e2 = new Exception("MediaToDownloadSyncJob: Failed committing downloaded document", e1);
                LogHelper.LogException(Logger, e2);
                // The wrapped exception is rethrown so the job fails instead of finishing with
                // media not marked local.
                throw e2;
            }
        }

        /// <summary>
        /// Realeases the match.
        /// </summary>
        void ReleaseMatch()
        {
            if(m_match == null)
                return;

            // Unsubscribing first stops the handler from running against a match this job no
            // longer holds.
            m_match.PropertyChanged -= OnMatchPropertyChanged;
            m_match.JobStatus = null;
            m_match = null;
        }
        #endregion
    }
}
