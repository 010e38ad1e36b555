using Renmevik.Common;

namespace Renmevik.Publishing.MediaGenerationService
{
    /// <summary>
    /// Interface of a media generation job object
    /// </summary>
    public interface IMediaGenerationJob : IBackgroundWorker
    {
        /// <summary>
        /// Logger
        /// </summary>
        Renmevik.Component.ReporterLib.IComponentLogger Logger
        {
            get;
            set;
        }

        /// <summary>
        /// Media manager
        /// </summary>
        Renmevik.Model.Session.IMediaManager MediaManager
        {
            // A job becomes Ready only after both MediaManager and Segment are set. Like the other
            // setters, this one throws while the job is alive.
            set;
        }

        /// <summary>
        /// Segment to work on
        /// </summary>
        Renmevik.Library.Base.Segment Segment
        {
            set;
        }

        /// <summary>
        /// NOTE: Is an optional thing for device track properties
        /// Segment to work on
        /// </summary>
        Renmevik.Library.Base.DeviceTrackProperty DeviceTrackProperty
        {
            // When set, the thumbnail path is read from this property and written back to it
            // instead of to the segment.
            set;
        }

        /// <summary>
        /// View/Track index
        /// </summary>
        int ViewIndex
        {
            set;
        }
    }
}
