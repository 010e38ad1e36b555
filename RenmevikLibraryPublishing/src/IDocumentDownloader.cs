/*
 * Background publishing job contract built around a source reference and a document. The media
 * manager is write-only, SourceUrl is read-only, and the media folder and download switch are
 * settable.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Common;

namespace Renmevik.Library.Publishing
{
    public interface IDocumentDownloader : IPublishingJob, IBackgroundWorker
    {
        DCPReference Source { get; set; }
        Document Document { get; set; }
        IMediaManager MediaManager { set; }
        ISessionManager SessionManager { get; set; }
        string MediaFolder { get; set; }
        string SourceUrl { get; }
        bool DownloadMedia { get; set; }
    }
}
