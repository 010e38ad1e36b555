/*
 * A composition timeline object built directly on the timeline base: it holds an ordered list of
 * video track children and a visual object supplied later through Init.
 */
using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public class VideoCompositionTimelineObject : TimelineObjectBase, IVideoCompositionTimelineObject
    {
        /// <summary>
        /// Null until Init is called, so VideoCompositionVisualObject returns null before then.
        /// </summary>
        private IVisualObject m_visualObject;
        private List<IVideoTrackTimelineObject> m_timelineObjects;
        private IMediaDescriptor m_mediaDescriptor;
        private PreviewSource m_previewSource;

        public VideoCompositionTimelineObject(string id, IMediaDescriptor mediaDescriptor, PreviewSource previewSource)
            : base(id)
        {
            m_mediaDescriptor = mediaDescriptor;
            m_previewSource = previewSource;
            m_timelineObjects = new List<IVideoTrackTimelineObject>();
        }

        #region DisposableObject Implementation

        /// <summary>
        /// Nothing to release; the children in the list are not disposed here.
        /// </summary>
        protected override void DisposeDerived()
        {
        }

        #endregion DisposableObject Implementation

        public IVideoCompositionVisualObject VideoCompositionVisualObject
        {
            get { return m_visualObject as IVideoCompositionVisualObject; }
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
            // Removes the first matching entry only; absent children are ignored.
            m_timelineObjects.Remove(timelineObject);
        }

        public IVideoTrackTimelineObject GetChild(int index)
        {
            // Valid indexes run from 0 to ChildCount - 1 in AddChild order; for example, with two
            // children, index 2 throws.
            if (index < 0 || index >= m_timelineObjects.Count)
            {
                throw new IndexOutOfRangeException("GenericVideoCompositionTimelineObject: GetChild");
            }

            return m_timelineObjects[index];
        }

        /// <summary>
        /// Can be called again to replace the visual object; any value that does not implement
        /// IVideoCompositionVisualObject makes VideoCompositionVisualObject null.
        /// </summary>
        public void Init(IVisualObject visualObject)
        {
            m_visualObject = visualObject;
        }

        #region TimelineObjectBase Implementation

        public override long TimelinePosition => throw new NotImplementedException();
        #endregion TimelineObjectBase Implementation
    }
}
