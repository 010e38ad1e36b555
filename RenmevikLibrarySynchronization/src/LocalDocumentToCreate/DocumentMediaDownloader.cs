/*
 * Supplies the two steps DocumentMediaDownloaderBase needs for a newly created local document. It
 * queues download jobs by walking the document with MediaDownloadVisitor, and later rewrites the
 * remote references to local files with DownloadRemapVisitor. Both visitors get the same
 * m_transferJobSessionId, which links the queued jobs to the remap lookup.
 */
using System;

using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalDocumentToCreate
{
   public class DocumentMediaDownloader : DocumentMediaDownloaderBase
    {
        public DocumentMediaDownloader(Document document, 
            IMediaManager mediaManager)
            : base (document, mediaManager) 
        {
        }

        #region MediaDownloaderBase overrides

        protected override void QueueTransferJobs()
        {
            LogHelper.LogInfo(Logger, "Queuing transfer jobs");
            // Fails fast when the downloader was constructed without a document, for example when
            // the caller's cast to Document yielded null.
            if (m_document == null)
                throw new InvalidOperationException("DocumentMediaDownloader: Document has not been initalized");

            MediaDownloadVisitor visitor = new MediaDownloadVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
            visitor.MediaSet = MediaReferer.ReferenceSetMedia;
            // Downloads go into the document's own media folder.
            visitor.DestinationFolder = m_document.MediaRootDir;
            visitor.Logger = Logger;
            m_document.Accept(visitor);

            // Registration follows Accept, so every job the visitor queued under the session id
            // already exists.
            RegisterToJobsInSession(m_transferJobSessionId);
        }

        protected override void RemapMediaPaths()
        {
            LogHelper.LogInfo(Logger, "DocumentMediaDownloader: remapping media paths");

            try
            {
                // Create download visitor
                DownloadRemapVisitor visitor = new DownloadRemapVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
                visitor.Logger = Logger;
                m_document.Accept(visitor);
            }
            catch (Exception e)
            {

                // Error is set so the failure reason stays on the job. The bare throw then keeps
                // the original exception and its stack.
                Error = new Exception("An error occured during the media path remap following the media download",e);
                throw;
            }

        }
        #endregion
    }
}
