/*
 * Background publishing job contract that pairs a source document with a destination and
 * conversion switches. The media manager and library session are write-only, and the resulting
 * remote document URL can only be read.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Common;

namespace Renmevik.Library.Publishing
{
    public interface IDocumentPublisher : IPublishingJob, IBackgroundWorker
    {
        Document Document { get; set; } // source document
        IMediaManager MediaManager { set; }
        ILibrarySession LibrarySession { set; }
        bool ConvertThumbnails { get; set; }
        bool ConvertVideos { get; set; }
        string RemoteDocumentURL { get; } // destination document (URL)
        long TargetCollection { get; set; }  // destination collection (Id)
        long ChannelId { get; set; }    // destination Channel (Id)
        KeywordList Keywords { get; set; } // destination keyworkds
        ISessionManager SessionManager { get; set; }
    }
}
