/*
 * Download visitor that takes its manager, media manager and session id and hands them unchanged
 * to LocalMediaDownloadVisitor.
 */
namespace Renmevik.Library.Synchronization.LocalMediaToDownload
{
    using System;
    using Library.Base;
    using Library.Publishing;
    using Renmevik.Publishing.BackgroundTransferService;
    using Common;
    using Component.ReporterLib;
    using Model.Session;

    /// <summary>
    /// Adds no members; all behaviour comes from LocalMediaDownloadVisitor.
    /// </summary>
    public class DownloadRemapVisitor : LocalMediaDownloadVisitor
    {
        public DownloadRemapVisitor(IBackgroundDownloadManager downloadManager, IMediaManager mediaManager,
                                    Guid sessionId)
            : base(downloadManager, mediaManager, sessionId)
        {
        }
    }
}
