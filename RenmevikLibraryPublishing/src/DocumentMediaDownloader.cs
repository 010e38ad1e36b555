/*
 * Walks the document with two visitors that share the base class's download manager, media manager
 * and transfer session id. One pass queues transfer jobs into a destination folder, and the other
 * remaps media paths, using the same session id as the first.
 */
using Renmevik.Library.Base;
using Renmevik.LibraryCore.Document;
using Renmevik.LibraryCore.Document.Base.Visitor;
using Model.Infra.BackgroundDownloadService;
using Model.Media;
using System;

namespace Renmevik.Library.Publishing
{
    internal class DocumentMediaDownloader : DocumentMediaDownloaderBase
    {
        public DocumentMediaDownloader(Renmevik.Library.Base.Document document, Renmevik.Model.Session.IMediaManager mediaManager)
            : base(document, mediaManager)
        {
        }

        protected override void QueueTransferJobs()
        {
            var mediaVisitor = new MediaDownloadVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
            mediaVisitor.DestinationFolder = DestinationFolder;
            mediaVisitor.Logger = Logger;
            m_document.Accept(mediaVisitor);
            
            // Registration runs only after the whole document has been visited, for that same
            // session id.
            RegisterToJobsInSession(m_transferJobSessionId);
        }

        protected override void RemapMediaPaths()
        {
            try
            {
                var mediaVisitor = new DownloadRemapVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
                mediaVisitor.Logger = Logger;
                m_document.Accept(mediaVisitor);
            }
            catch (Exception ex)
            {
                // Error keeps a wrapped copy, while the bare throw rethrows the original exception
                // with its stack trace.
                Error = new Exception("An error occured during the media path remap following the media download", ex);
                throw;
            }
        }
    }
}
