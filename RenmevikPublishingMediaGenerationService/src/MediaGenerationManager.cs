namespace Renmevik.Publishing.MediaGenerationService
{
    using System;
    using System.Collections.Generic;
    using Renmevik.Common;
    using Renmevik.Component.Media;

    /// <summary>
    /// Creates and keeps track of media generation jobs
    /// </summary>
    public class MediaGenerationManager : IMediaGenerationManager
    {
        #region Member variables
        /// <summary>
        /// A default factory is always present. Setting the property to null makes the next
        /// thumbnail job creation throw, but only while no image creator exists.
        /// </summary>
        private IVideoComponentFactory m_videoComponentFactory = new Renmevik.Component.MediaCore.VideoComponentFactory();
        private IImageCreator m_imageCreator;
        private Renmevik.Model.Session.IMediaManager m_mediaManager;

        /// <summary>
        /// Every read and write of this dictionary happens under m_mediaGenerationJobLock.
        /// </summary>
        private Dictionary<Guid, IMediaGenerationJob> m_mediaGenerationJobs = new Dictionary<Guid, IMediaGenerationJob>();
        private object m_mediaGenerationJobLock = new object();

        private static MediaGenerationManager m_singleton;

        #endregion

        #region Properties

        /// <summary>
        /// Singleton instance of the media generation manager
        /// </summary>
        public static IMediaGenerationManager Instance
        {
            get
            {
                if (m_singleton == null)
                {
                    m_singleton = new MediaGenerationManager();
                }

                return m_singleton;
            }
        }

        /// <summary>
        /// VideoComponent factory object, reference is required for image creation
        /// </summary>
        public IVideoComponentFactory VideoComponentFactory
        {
            set
            {
                m_videoComponentFactory = value;
            }
        }

        /// <summary>
        /// Media manager object for media path resolving
        /// </summary>
        public Renmevik.Model.Session.IMediaManager MediaManager
        {
            set
            {
                m_mediaManager = value;
            }
        }

        #endregion

        #region Ctor
        /// <summary>
        /// Creates a new media generation manager
        /// </summary>
        public MediaGenerationManager()
        {
        }
        #endregion

        #region Implemetation Section [Public]

        /// <summary>
        /// Returns the job object of the corrsesponding identifier, null if non existent
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public IMediaGenerationJob GetJob(Guid identifier)
        {
            lock (m_mediaGenerationJobLock)
            {
                // The check runs inside the lock. An empty identifier always throws rather than
                // returning null.
                if (identifier == Guid.Empty)
                {
                    throw new ArgumentException("Invalid identifier (empty)");
                }

                if (m_mediaGenerationJobs.ContainsKey(identifier) == false)
                {
                    return null;
                }

                return m_mediaGenerationJobs[identifier];
            }
        }

        /// <summary>
        /// Removes a job by its identifier, also removes the Imagecreatorinstance if one was created and no jobs are available anymore
        /// </summary>
        /// <param name="identifier"></param>
        public void RemoveJob(Guid identifier)
        {
            lock (m_mediaGenerationJobLock)
            {
                // GetJob takes the same lock again. Monitor locks are re-entrant, so this does not
                // deadlock.
                IMediaGenerationJob job = GetJob(identifier);

                if (job == null)
                {
                    return;
                }

                // A running job stays registered. The caller has to wait for it to finish before
                // removing it.
                if (m_mediaGenerationJobs[identifier].IsAlive)
                {
                    throw new InvalidOperationException("Cannot remove job while it is running");
                }

                m_mediaGenerationJobs.Remove(identifier);

                // tear down the Imagecreator as does work internally as well and it will be loaded again as soon as another job comes
                ConditionalImageCreatorDispose();
            }
        }

        /// <summary>
        /// Creates a generation job object for a defined job type, the jobs themselves are generic and do not know details of the job type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public IMediaGenerationJob CreateJob(MediaGenerationType type)
        {
            // Guid.Empty as the session id means the job belongs to no session. Such jobs cannot
            // be fetched through GetJobsInSession, which rejects the empty id.
            return this.CreateJobInSession(Guid.Empty, type);
        }

        /// <summary>
		/// Creates a generation job object for a defined job type, the jobs themselves are 
		/// generic and do not know details of the job type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public IMediaGenerationJob CreateJobInSession(Guid sessionId, MediaGenerationType type)
        {
            IMediaGenerationJob job = null;

            lock (m_mediaGenerationJobLock)
            {
                switch (type)
                {
                    case MediaGenerationType.Thumbnail:
                        // The image creator is created lazily here. Every thumbnail job receives
                        // the same shared instance.
                        this.ConditionalImageCreatorInstantiate();
                        job = new ThumbnailGeneratorJob(sessionId, this.m_imageCreator);
                        job.Logger = this.Logger;
                        // The job resolves its paths through the manager's media manager.
                        job.MediaManager = this.m_mediaManager;
                        break;
                    default:
                        // An unsupported type throws before anything is registered, so no job is
                        // stored.
                        throw new NotSupportedException(string.Format("Job of type {0} is not supported yet", type));
                }
                // Dictionary.Add throws on a duplicate Id, so each job Id must be unique.
                this.m_mediaGenerationJobs.Add(job.Id, job);
            }
            return job;
        }


        /// <summary>
		/// Creates a wrapper object containing all jobs in a session identified by a sessionId
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public IMediaGenerationJobSession GetJobsInSession(Guid sessionId)
        {
            lock (m_mediaGenerationJobLock)
            {
                // An empty id is rejected, because it marks jobs that have no session.
                if (sessionId == Guid.Empty)
                {
                    throw new ArgumentException("Invalid identifier (empty)");
                }

                // The result is a snapshot. Jobs added or removed afterwards do not change it.
                MediaGenerationJobSession session = new MediaGenerationJobSession();

                foreach (KeyValuePair<Guid, IMediaGenerationJob> pair in m_mediaGenerationJobs)
                {
                    if (pair.Value.SessionId == sessionId)
                    {
                        session.Add(pair.Value);
                    }
                }

                return session;
            }
        }

        /// <summary>
        /// Removes all jobs of a specified session
        /// </summary>
        /// <param name="sessionIdentifier"></param>
        public void RemoveJobsOfSession(Guid sessionIdentifier)
        {
            // Removing through the snapshot avoids changing the dictionary while it is being
            // enumerated. If one job is running, RemoveJob throws and the remaining jobs stay
            // registered, while jobs already removed stay removed.
            IMediaGenerationJobSession jobsInSession = this.GetJobsInSession(sessionIdentifier);
            foreach (IMediaGenerationJob job in jobsInSession)
            {
                this.RemoveJob(job.Id);
            }
        }

        #endregion

        #region Logger Support
        /// <summary>
        /// The logger.
        /// </summary>
        public Renmevik.Component.ReporterLib.IComponentLogger Logger { get; set; }

        #endregion

        #region Implementation Section - [Private]

        /// <summary>
        /// Creates a new image creator object if the creator is not already there
        /// </summary>
        private void ConditionalImageCreatorInstantiate()
        {
            // This is only called while m_mediaGenerationJobLock is held.
            if (this.m_imageCreator == null)
            {
                if (this.m_videoComponentFactory == null)
                {
                    throw new InvalidOperationException("Please configure videocomponent factory");
                }
                Renmevik.Component.ReporterLib.LogHelper.LogInfo(this.Logger, "MediaGenerationManager: Instantiating IImageCreator");
                this.m_imageCreator = this.m_videoComponentFactory.CreateImageCreator();
            }
        }

        /// <summary>
        /// Disposes the image creator component but only if no work jobs are left
        /// </summary>
        private void ConditionalImageCreatorDispose()
        {
            // The creator is disposed only when no job is registered, because every job holds a
            // reference to the same instance.
            if (this.m_imageCreator != null && this.m_mediaGenerationJobs.Count == 0)
            {
                Renmevik.Component.ReporterLib.LogHelper.LogInfo(this.Logger, "MediaGenerationManager: Disposing IImageCreator");
    
                this.m_imageCreator.Dispose();
                // The field is reset to null so that the next thumbnail job instantiates a fresh
                // creator.
                this.m_imageCreator = null;
            }
        }
        #endregion
    }
}
