/*
 * Background publishing job contract for uploading a source document into a collection given by
 * id. The media manager is write-only and the remote document URL is read-only.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Library.Publishing
{
    public interface IDocumentUploader : IPublishingJob, IBackgroundWorker
    {
        string RemoteDocumentURL { get; } // destination document (URL)
        long TargetCollection { get; set; }  // destination collection (Id)
        Document Document { get; set; } // source document
        IMediaManager MediaManager { set; }
        ISessionManager SessionManager { get; set; }
    }
}
