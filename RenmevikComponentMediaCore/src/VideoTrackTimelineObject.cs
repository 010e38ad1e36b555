using System;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public class VideoTrackTimelineObject : TimelineObjectBase, IVideoTrackTimelineObject
    {
        private IVideoTrackVisualObject m_videoTrackVisualObject;
        private IVideoCompositionTimelineObject m_parentVideoCompositionTimelineObject;
        private MediaDescriptor m_mediaDescriptor;
        private PreviewSource m_previewSource;

        public VideoTrackTimelineObject(string id, MediaDescriptor mediaDescriptor, PreviewSource previewSource)
            : base(id)
        {
            m_mediaDescriptor = mediaDescriptor;
            m_previewSource = previewSource;
        }

        #region DisposableObject Implementation

        protected override void DisposeDerived()
        {
            m_videoTrackVisualObject = null;
            m_parentVideoCompositionTimelineObject = null;
            m_mediaDescriptor = null;
        }

        #endregion DisposableObject Implementation

        public void Init(IVideoTrackVisualObject videoTrackVisualObject)
        {
            m_videoTrackVisualObject = videoTrackVisualObject;
        }

        public bool IsInitialized
        {
            get { return m_videoTrackVisualObject != null; }
        }

        public IVideoCompositionTimelineObject ParentVideoCompositionTimelineObject
        {
            get { return m_parentVideoCompositionTimelineObject; }

            set { m_parentVideoCompositionTimelineObject = value; }
        }

        public IVideoTrackVisualObject VideoTrackVisualObject
        {
            get { return m_videoTrackVisualObject; }
        }

        #region IVideoTimelineObject Implementation

        public IVideoVisualObject VideoVisualObject
        {
            get { return m_videoTrackVisualObject; }
        }

        public IMediaDescriptor MediaDescriptor
        {
            get { return m_mediaDescriptor; }
        }

        #endregion IVideoTimelineObject Implementation

        #region TimelineObjectBase Implementation

        public override long TimelinePosition
        {
            get
            {
                if (m_parentVideoCompositionTimelineObject != null)
                {
                    return m_parentVideoCompositionTimelineObject.TimelinePosition;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// We're basing this object's lock on our parent's abstraction
        /// If our parent has no lock, we fallback on our own one
        /// </summary>
        public override object LockObject
        {
            get
            {
                // We cannot used the base version of this class, because
                // we want this derived version to be used in definitions
                if (m_parentVideoCompositionTimelineObject != null)
                {
                    return m_parentVideoCompositionTimelineObject.LockObject;
                }

#if DEBUG
                try
                {
                    throw new Exception
                        ("VideoTrackTimelineObject.LockObject: Video composition timeline object parent not specified");
                }
                catch (Exception)
                {
                }

#endif
                // Fallback on our own (init time) lock object:
                // There may be multi-threading issues with this, but there are no parents at init time
                return base.LockObject;
            }
        }

        #endregion TimelineObjectBase Implementation
    }
}
