namespace Renmevik.Publishing.MediaGenerationService
{
    using System;
    using Renmevik.Common;
    using Renmevik.Component.Media;
    
    /// <summary>
    /// NOTE: Because this interface can create an ImageCreator which has been made android aware
    /// this interface as a target for .NET Core conversion. This interface though could well also be used in Android devices
    /// However the present use case is server side thumbnail creation!
    /// </summary>
    public interface IMediaGenerationManager
    {
        #region manager specific operations

        /// <summary>
        /// To set a VideoComponent instance (in DF we are using singletons for this)
        /// </summary>
        IVideoComponentFactory VideoComponentFactory
        {
            // The factory is used lazily when the first thumbnail job is created. Changing it does
            // not affect an image creator that already exists until that creator is disposed.
            set;
        }
        #endregion 

        #region Generic Job Operations
        /// <summary>
        /// Creates a generation job object for a defined job type, the jobs themselves are generic and do not know details of the job type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        IMediaGenerationJob CreateJob(MediaGenerationType type);

        /// <summary>
        /// Returns the job object of the corrsesponding identifier, null if non existent
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        IMediaGenerationJob GetJob(Guid identifier);

        /// <summary>
        /// Removes a job by its identifier
        /// </summary>
        /// <param name="identifier"></param>
        void RemoveJob(Guid identifier);
        #endregion

        #region Session Job Operations
		/// <summary>
		/// Creates a generation job, belonging to a session object
		/// </summary>
		/// <param name="SessionId"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		IMediaGenerationJob CreateJobInSession(Guid SessionId, MediaGenerationType type);
        
	    /// <summary>
	    /// Returns a wrapper object containing all jobs in a session identified by a sessionId
	    /// </summary>
	    /// <param name="sessionId"></param>
	    /// <returns></returns>
	    IMediaGenerationJobSession GetJobsInSession(Guid sessionId);

        /// <summary>
        /// Remvoes all jobs of a specified session
        /// </summary>
        /// <param name="SessionIdentifier"></param>
        void RemoveJobsOfSession(Guid SessionIdentifier);
        #endregion

        #region Logger

        /// <summary>
        /// Logging interface
        /// </summary>
        Renmevik.Component.ReporterLib.IComponentLogger Logger
        {
            // Thumbnail jobs created afterwards copy this logger. Jobs that already exist keep the
            // logger they were given.
            get;
            set;
        }
        #endregion

    }
  
    /// <summary>
    /// Defines types of media generation jobs, there might be many variations, but they could all be specifc jobtypes:
    /// - Thumbnail Generator Job, a thumbnail generator job converts a segment to a jpeg image
    /// - Image generator from drawing, maybe drawing contains multiple resources or overlays that should be exposed as individual images
    /// </summary>
    public enum MediaGenerationType
    {
        /// <summary>
        /// Thumbnail job for segments
        /// </summary>
        Thumbnail,

        /// <summary>
        /// Not used yet
        /// </summary>
        DrawingImage,
    }
}
