/*
 * Walks a drawing model tree and copies each video node's enabled flag onto the matching timeline
 * object, found by node id in the supplied map.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
    public class VideoTimelineObjectEnableVisitor : IVisitor<IGroup>, IVisitor<IVideoNode>
    {
        private List<ITimelineObject> m_timelineObjects;
        private Dictionary<string, ITimelineObject> m_timelineObjectMap;

        public VideoTimelineObjectEnableVisitor(List<ITimelineObject> timelineObjects, Dictionary<string, ITimelineObject> timelineObjectMap)
        {
            m_timelineObjects = timelineObjects;
            m_timelineObjectMap = timelineObjectMap;
        }

        #region IVisitor Implementation

        /// <summary>
        /// Groups are not mapped themselves; each child's Accept calls back into the matching Visit
        /// overload, so nested groups are walked depth first in child order.
        /// </summary>
        public void Visit(IGroup group)
        {
            for (int iChild = 0; iChild < group.ChildCount; iChild++)
            {
                var child = group.Children[iChild];
                child.Accept(this); // Operation will be propogated back up the stack in the appropriate methods below                
            }
        }

        /// <summary>
        /// Throws MediaComponentException when the node id has no map entry or the entry is not a
        /// video timeline object, so every video node in the tree needs a video timeline object in
        /// the map.
        /// </summary>
        public void Visit(IVideoNode videoNode)
        {
            ITimelineObject timelineObject;
            if (!m_timelineObjectMap.TryGetValue(videoNode.Id, out timelineObject))
            {
                throw new MediaComponentException("VideoTimelineObjectEnableVisitor.Video: videoNode not in map");
            }

            IVideoTimelineObject videoTimelineObject = timelineObject as IVideoTimelineObject;

            if (videoTimelineObject == null)
            {
                throw new MediaComponentException("VideoTimelineObjectEnableVisitor.Video: videoTimelineObject == null");
            }

            videoTimelineObject.IsEnabled = videoNode.IsEnabled;
        }

        #endregion IVisitor Implementation
    }
}
