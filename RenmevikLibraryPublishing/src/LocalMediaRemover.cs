/*
 * Background job that deletes local media of a document that has been synchronized. Documents
 * whose RemoteDBId is -1 are logged and skipped. Otherwise a delete visitor runs over the document
 * with the media root folder and a MediaSet built from the offline set, and CheckUserRequest
 * follows.
 */
using Renmevik.Common;
using Renmevik.Component.StorageLib;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Library.Publishing
{
    public class LocalMediaRemover : PublishingJobImp
    {
        public LocalMediaRemover(IDocument document, IMediaManager mediaManager)
        {
            m_document = document;
            m_mediaManager = mediaManager;
            State = BackgroundWorkerState.Idle;
        }

        protected override void DoWorkInternal()
        {
            // Sanity check : not the document yet...
            if (m_document.RemoteDBId == -1L)
            {
                Component.ReporterLib.LogHelper.LogInfo(Logger, "LocalMediaRemover: attempt to delete media of a non-synchronized document. Skipping.");
                return;
            }

            LocalMediaDeleteVisitor visitor;
            visitor = new LocalMediaDeleteVisitor(m_mediaManager);
            // The bitwise complement selects every referer bit that OfflineDocumentMediaSet lacks,
            // so the offline set's referers are excluded from this visitor's set.
            visitor.MediaSet = ~LocalMediaDownloader.OfflineDocumentMediaSet;
            visitor.MediaRootDir = m_document.MediaRootDir;
            (m_document as Document).Accept(visitor);

            CheckUserRequest();
        }

        private IDocument m_document;
        private IMediaManager m_mediaManager;
    }
}
