using System;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// After LocalMediaDownloadVisitor's jobs ran, points each element's local path at the file
    /// downloaded from its remote address, as the synchronization's download remap does; paths
    /// with no completed download stay as they are.
    /// </summary>
    public class LocalMediaDownloadRemapVisitor : Renmevik.Library.Synchronization.LocalDocumentToCreate.DownloadRemapVisitor
    {
        public LocalMediaDownloadRemapVisitor(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager, Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        { }
    }
}
