using System;
using Renmevik.Component.Media;

namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// Keeps conversion jobs by session and runs those of started sessions, converting through the
    /// media component's converters.
    /// </summary>
    public interface IMediaConversionManager
    {
        /// <summary>Where the converters come from.</summary>
        IVideoComponentFactory VideoComponentFactory { set; }

        IMediaConversionJob CreateJobInSession(Guid sessionId, MediaType mediaType);
        IConversionJobSession GetJobsInSession(Guid sessionId);
        void StartSession(Guid sessionId);
        void ClearSession(Guid sessionId);
    }
}
