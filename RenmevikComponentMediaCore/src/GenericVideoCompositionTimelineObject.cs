/*
 * A composition timeline object that keeps an ordered list of video track children on top of the
 * generic video timeline object base. It counts as initialized only when its own video element and
 * visual object are set and every child reports itself initialized.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public class GenericVideoCompositionTimelineObject : GenericVideoTimelineObject, IVideoCompositionTimelineObject
    {
        private List<IVideoTrackTimelineObject> m_timelineObjects;

        public GenericVideoCompositionTimelineObject(string id, IMediaDescriptor mediaDescriptor, PreviewSource previewSource, IPlatformVideoCapabilities videoCapabilities)
            : base(id, mediaDescriptor, previewSource, videoCapabilities)
        {
            m_timelineObjects = new List<IVideoTrackTimelineObject>();
        }

        protected override void DisposeDerived()
        {
            base.DisposeDerived();
        }

        /// <summary>
        /// For example, three children with two initialized gives initializedCount 2 &lt; 3, so the
        /// result is false; an empty composition is false even when its own fields are set.
        /// </summary>
        public override bool IsInitialized
        {
            get
            {
                if (m_videoElement == null || m_visualObject == null)
                {
                    return false;
                }

                if (m_timelineObjects.Count == 0)
                {
                    // We need some nodes in the composition for it to be meaningful
                    return false;
                }

                int initializedCount = 0;
                for (int iTimelineObject = 0; iTimelineObject < m_timelineObjects.Count; iTimelineObject++)
                {
                    var timelineObject = m_timelineObjects[iTimelineObject];

                    if (timelineObject.IsInitialized)
                    {
                        initializedCount++;
                    }
                }

                if (initializedCount < m_timelineObjects.Count)
                {
                    return false;
                }

                return true;
            }
        }

        public IVideoCompositionVisualObject VideoCompositionVisualObject
        {
            get
            {
                // Null when the visual object passed to Init is not a composition visual object.
                return m_visualObject as IVideoCompositionVisualObject;
            }
        }

        public int ChildCount
        {
            get { return m_timelineObjects.Count; }
        }

        public void AddChild(IVideoTrackTimelineObject timelineObject)
        {
            m_timelineObjects.Add(timelineObject);
        }

        public void RemoveChild(IVideoTrackTimelineObject timelineObject)
        {
            // Removes the first matching entry only; an absent child is ignored.
            m_timelineObjects.Remove(timelineObject);
        }

        public IVideoTrackTimelineObject GetChild(int index)
        {
            // Indexes follow the order of AddChild calls, shifted down by any removals.
            if (index < 0 || index >= m_timelineObjects.Count)
            {
                throw new System.IndexOutOfRangeException("GenericVideoCompositionTimelineObject: GetChild");
            }

            return m_timelineObjects[index];
        }

        /// <summary>
        /// Adds nothing to base initialization; children are not touched here and are added
        /// separately.
        /// </summary>
        public override void Init(IVideoElement videoElement, IVisualObject visualObject)
        {
            base.Init(videoElement, visualObject);
        }
    }
}
