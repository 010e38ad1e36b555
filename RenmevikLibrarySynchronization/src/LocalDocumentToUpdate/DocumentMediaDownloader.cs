/*
 * Downloads the media a document references, in two passes over its tree. QueueTransferJobs walks
 * the document with a MediaDownloadVisitor that queues downloads into MediaRootDir under
 * m_transferJobSessionId, then registers for that session's jobs. RemapMediaPaths later walks the
 * document again with a DownloadRemapVisitor that uses the same session id. Document must be set
 * before either method runs.
 */
namespace Renmevik.Library.Synchronization.LocalDocumentToUpdate
{
    using System;

    using Renmevik.Library.Base;
    using Renmevik.Library.Publishing;
    using Renmevik.Model.Session;

    using Renmevik.Component.ReporterLib;

    public class DocumentMediaDownloader : DocumentMediaDownloaderBase
    {
        public DocumentMediaDownloader(IMediaManager mediaManager)
            : base(null, mediaManager)
        {
        }

        public IDocument Document
        {
            set
            {
                // The as cast leaves m_document null for any IDocument that is not a
                // Library.Base.Document, and QueueTransferJobs then rejects it.
                m_document = value as Library.Base.Document;
            }
        }

        #region Overrides of MediaTransferJobImpBase

        protected override void QueueTransferJobs()
        {
            LogHelper.LogInfo(Logger, "DocumentMediaDownloader: queuing transfer jobs");
            if (m_document == null)
                throw new InvalidOperationException("DocumentMediaDownloader: Document has not been initalized");


            var downloadVisitor =
                new MediaDownloadVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId)
                    {
                        DestinationFolder = ((Renmevik.Library.Base.Document)m_document).MediaRootDir,
                        MediaSet = MediaReferer.DocumentMediaManager,
                        Logger = Logger
                    };
                                    
            m_document.Accept(downloadVisitor);
            
            RegisterToJobsInSession(m_transferJobSessionId);
        }

        protected override void RemapMediaPaths()
        {
            LogHelper.LogInfo(Logger, "DocumentMediaDownloader: remapping media paths");
            try 
            {
                DownloadRemapVisitor visitor = new DownloadRemapVisitor(m_backgroundDownloadManager, m_mediaManager, m_transferJobSessionId);
                visitor.Logger = Logger;
                m_document.Accept(visitor);
            }
            catch (Exception e)
            {
                Error = new Exception("An error occured during the media path remap following the media download", e);
                // Error keeps a wrapped description, while the bare throw rethrows the original
                // exception unchanged.
                throw;
            }
        }

        #endregion
    }
}
