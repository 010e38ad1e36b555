/*
 * Background publishing job contract with thumbnail and video conversion switches. Its encoding
 * profiles, thumbnail settings and destination folder can only be set.
 */
using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Library.Publishing
{
    public interface IDocumentMediaConverter : IPublishingJob, IBackgroundWorker
    {
        bool ConvertThumbnails { get; set; }
        EncodingProfiles EncodingProfiles { set; }
        ThumbnailSettings ThumbnailSettings { set; }
        bool ConvertVideos { get; set; }
        string DestinationFolder { set; }
    }
}
