using System;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.BackgroundTransferService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// What the visitors that queue or follow the transfer jobs of one session share: the manager,
    /// the session, the media manager, the referers they handle (MediaSet) and the document's media
    /// root, met on VisitDocument.
    /// </summary>
    public abstract class TransferVisitorBase : ILocalVisitor
    {
        protected TransferVisitorBase(IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId)
        {
            m_transferManager = transferManager;
            m_mediaManager = mediaManager;
            m_sessionId = sessionId;
            MediaSet = MediaReferer.All;
        }

        #region Properties
        public IComponentLogger Logger { get; set; }
        public MediaReferer MediaSet { get; set; }
        public string MediaRootDir { get; set; }
        #endregion

        #region ILocalVisitor Members
        public abstract void VisitAudioComment(AudioComment comment);
        public abstract void VisitDocument(Document document);
        public abstract void VisitDrawing(Drawing drawing);
        public abstract void VisitFileDescriptionItem(FileDescriptionItem fileDescItem);
        public abstract void VisitMedia(Media media);
        public abstract void VisitScene(Scene scene);
        public abstract void VisitSegment(Segment segment);
        public abstract void VisitDeviceTrackProperty(DeviceTrackProperty dtp);
        public abstract void VisitGraphicDataOverlay(GraphicDataOverlay go);
        #endregion

        #region Protected functions
        /// <summary>
        /// The session's job reading the given source, or null.
        /// </summary>
        protected IBackgroundTransferJob FindJobBySource(string source)
        {
            if (string.IsNullOrEmpty(source))
                return null;
            foreach (IBackgroundTransferJob job in m_transferManager.GetJobsInSession(m_sessionId))
            {
                if (string.Equals(job.Source, source, StringComparison.Ordinal))
                    return job;
            }
            return null;
        }

        /// <summary>
        /// The full path of a local media path: rooted as it is, else under the document's media
        /// root, else under the media manager's root.
        /// </summary>
        protected string GetFullLocalPath(string path)
        {
            return LocalPathHelper.GetFullLocalPath(path, MediaRootDir, m_mediaManager);
        }
        #endregion

        #region Fields
        protected IBackgroundTransferManager m_transferManager;
        protected IMediaManager m_mediaManager;
        protected Guid m_sessionId;
        #endregion
    }
}
