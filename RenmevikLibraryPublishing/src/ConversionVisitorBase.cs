/*
 * Gives the conversion visitors a common base: it stores the conversion manager, the media manager
 * and the conversion session id they share, and leaves every Visit method to the subclass. A
 * subclass resolves a document path through GetFullLocalPath, which needs MediaRootDir set first,
 * and then looks up the session's job for that file with FindJobBySource.
 */
using System;
using System.IO;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// What the visitors that queue or follow the conversion jobs of one session share: the
    /// manager, the session, the media manager and the document's media root.
    /// </summary>
    public abstract class ConversionVisitorBase : ILocalVisitor
    {
        protected ConversionVisitorBase(IMediaConversionManager conversionManager, IMediaManager mediaManager, Guid sessionId)
        {
            m_conversionManager = conversionManager;
            m_mediaManager = mediaManager;
            m_sessionId = sessionId;
        }

        #region Properties
        public IComponentLogger Logger { get; set; }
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
        /// The session's job reading the given file, or null.
        /// </summary>
        protected IMediaConversionJob FindJobBySource(string fullPath)
        {
            // A null or empty path matches nothing, and the manager is not queried.
            if (string.IsNullOrEmpty(fullPath))
                return null;
            // Only jobs of this visitor's session are searched; the first job whose Source equals
            // the path exactly, case included, is returned.
            foreach (IMediaConversionJob job in m_conversionManager.GetJobsInSession(m_sessionId))
            {
                if (string.Equals(job.Source, fullPath, StringComparison.Ordinal))
                    return job;
            }
            return null;
        }

        protected string GetFullLocalPath(string path)
        {
            // Uses the current MediaRootDir and media manager, so the result changes if
            // MediaRootDir is changed between visits.
            return LocalPathHelper.GetFullLocalPath(path, MediaRootDir, m_mediaManager);
        }
        #endregion

        #region Fields
        protected IMediaConversionManager m_conversionManager;
        protected IMediaManager m_mediaManager;
        /// <summary>
        /// Identifies which conversion manager session this visitor looks in.
        /// </summary>
        protected Guid m_sessionId;
        #endregion
    }
}
