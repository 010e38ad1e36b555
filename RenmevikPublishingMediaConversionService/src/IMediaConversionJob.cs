using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;

namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// One media file converted into another: Source is read, Target written with EncodingProfile.
    /// </summary>
    public interface IMediaConversionJob : IBackgroundWorker
    {
        event JobModifiedHandler ConversionJobModified;
        event JobFailedHandler ConversionJobFailed;
        event JobCompletedHandler ConversionJobCompleted;

        MediaType MediaType { get; }
        string Source { get; }
        string Target { get; }
        IEncodingProfile EncodingProfile { get; set; }
        /// <summary>The properties of a converted video, when its converter gave them; else null.</summary>
        MediaProperties OutputMediaProperties { get; }

        void Assign(string source, string target);
    }
}
