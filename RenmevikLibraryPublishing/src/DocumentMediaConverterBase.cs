/*
 * Runs a document's media conversion as one blocking publishing job. DoWorkInternal lets the
 * subclass queue jobs into a private conversion session, counts the jobs still Ready, starts the
 * session, and sleeps until the completion and failure handlers have counted them all down or one
 * has failed; only then are media paths remapped. Cancel and Clear both empty that session. Clear
 * also moves the converter to a fresh session id, so a later run does not see old jobs.
 */
using System;
using System.IO;
using System.Threading;
using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// A publishing job that has a document's media converted into the channel's encodings by the
    /// conversion manager: it queues its jobs (QueueConversionJobs, which registers to them with
    /// the OnConversionJob* handlers), waits for all, and remaps the media paths once they all
    /// succeeded. A failed conversion fails the job with the conversion's error.
    /// </summary>
    public abstract class DocumentMediaConverterBase : PublishingJobImp, IDocumentMediaConverter
    {
        protected DocumentMediaConverterBase(IMediaManager mediaManager, IMediaConversionManager mediaConversionManager)
        {
            m_mediaManager = mediaManager;
            // A null manager means the shared MediaConversionManager.Instance is used.
            m_mediaConversionManager = mediaConversionManager ?? MediaConversionManager.Instance;
            m_conversionJobSessionId = Guid.NewGuid();
        }

        #region IDocumentMediaConverter Members
        public bool ConvertThumbnails { get; set; }
        public bool ConvertVideos { get; set; }

        public EncodingProfiles EncodingProfiles
        {
            set { m_encodingProfiles = value; }
        }

        public ThumbnailSettings ThumbnailSettings
        {
            set { m_thumbnailSettings = value; }
        }

        public string DestinationFolder { get; set; }
        #endregion

        #region Overrides
        public override double Progress
        {
            get
            {
                // Once the job is Completed, it reports full progress without asking the manager.
                if (State == BackgroundWorkerState.Completed)
                    return 1;
                return m_mediaConversionManager.GetJobsInSession(m_conversionJobSessionId).SessionProgress;
            }
        }

        protected override void DoWorkInternal()
        {
            m_failedJob = null;
            QueueConversionJobs();
            // Counting happens before StartSession, so no conversion can finish and decrement the
            // counter before it was incremented; jobs not Ready at this point are not waited for.
            foreach (IMediaConversionJob job in m_mediaConversionManager.GetJobsInSession(m_conversionJobSessionId))
            {
                if (job.State == BackgroundWorkerState.Ready)
                    Interlocked.Increment(ref m_pendingJobs);
            }
            m_mediaConversionManager.StartSession(m_conversionJobSessionId);
            // Each handler acknowledges once, so the loop wakes for each finished job and
            // rechecks. With 3 Ready jobs the count goes 3, 2, 1, 0 and the loop ends; a single
            // failure ends it at once without waiting for the rest.
            while (Volatile.Read(ref m_pendingJobs) > 0 && m_failedJob == null)
            {
                WaitAsyncCallResponse(true);
            }
            if (m_failedJob != null)
            {
                Exception cause = m_failedJob.Error ?? new Exception("Conversion failed: " + m_failedJob.Source);
                throw new Exception(string.Format("Media conversion failed ({0})", cause.Message), cause);
            }
            CheckUserRequest();
            // Paths are remapped only after every counted job has completed and the user-request
            // check has passed.
            RemapMediaPaths();
        }

        /// <summary>
        /// The session's conversions are cancelled too.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            m_mediaConversionManager.ClearSession(m_conversionJobSessionId);
        }

        /// <summary>
        /// Cancels the running conversions and forgets the session; the next run starts a new one.
        /// </summary>
        public override void Clear(bool nuke)
        {
            // Files are deleted before the session is cleared and replaced, because ClearFiles
            // finds them through the current session's jobs.
            if (nuke)
                ClearFiles();
            m_mediaConversionManager.ClearSession(m_conversionJobSessionId);
            m_conversionJobSessionId = Guid.NewGuid();
            m_pendingJobs = 0;
            base.Clear(nuke);
        }
        #endregion

        #region Steps
        protected abstract void QueueConversionJobs();

        protected abstract void RemapMediaPaths();

        /// <summary>
        /// Deletes the files the session's conversions wrote.
        /// </summary>
        public virtual void ClearFiles()
        {
            foreach (IMediaConversionJob job in m_mediaConversionManager.GetJobsInSession(m_conversionJobSessionId))
            {
                // Only existing target files are deleted; jobs without a target are skipped.
                if (!string.IsNullOrEmpty(job.Target) && File.Exists(job.Target))
                    File.Delete(job.Target);
            }
        }

        protected virtual void OnConversionJobModified(IMediaConversionJob job)
        {
        }

        /// <summary>
        /// m_failedJob is set before the count drops and the waiter is woken, so the loop sees the
        /// failure when it rechecks. An override should call this base method to keep the count
        /// right.
        /// </summary>
        protected virtual void OnConversionJobFailed(IMediaConversionJob job)
        {
            LogError("Conversion job failed: " + job.Source, job.Error);
            m_failedJob = job;
            Interlocked.Decrement(ref m_pendingJobs);
            AcknowledgeAsyncCallResponse();
        }

        protected virtual void OnConversionJobCompleted(IMediaConversionJob job)
        {
            Interlocked.Decrement(ref m_pendingJobs);
            AcknowledgeAsyncCallResponse();
        }
        #endregion

        #region Fields
        protected IMediaManager m_mediaManager;
        protected IMediaConversionManager m_mediaConversionManager;
        protected Guid m_conversionJobSessionId;
        protected EncodingProfiles m_encodingProfiles;
        protected ThumbnailSettings m_thumbnailSettings;
        /// <summary>
        /// Number of counted jobs not yet finished. The handlers change it with Interlocked, and
        /// the waiting loop reads it with Volatile.Read.
        /// </summary>
        private int m_pendingJobs;
        private volatile IMediaConversionJob m_failedJob;
        #endregion
    }
}
