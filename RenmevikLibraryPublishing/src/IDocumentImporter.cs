/*
 * Background publishing job contract: it takes a source reference, a document, a write-only media
 * manager and a session manager, and exposes SourceUrl read-only.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Common;

namespace Renmevik.Library.Publishing
{
    public interface IDocumentImporter : IPublishingJob, IBackgroundWorker
    {
        DCPReference Source { get; set; }
        Document Document { get; set; }
        IMediaManager MediaManager { set; }
        ISessionManager SessionManager { get; set; }
        string SourceUrl { get; }
        bool DownloadMedia { get; set; }
    }
}
