/*
 * Walks a drawing document and rebuilds the caller's timeline object list and id map from it, with
 * one timeline object per section, video node and live video node. Each section pushes a
 * composition descriptor and a composition object onto two stacks while its children are visited,
 * so video nodes inside a section become tracks of the innermost composition. Video nodes outside
 * sections reuse objects by id from the list's previous contents, or reuse the single preloaded
 * object, to avoid reopening media. Leftovers stay in UnusedOriginalTimelineObjects for the
 * caller.
 */
using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
	public class TimelineObjectCreationVisitor : IVisitor<ISectionNode>,
												 IVisitor<IGroup>,
												 IVisitor<IVideoNode>,
                                                 IVisitor<ILiveVideoNode>
	{
		private ITimelineObjectFactory m_timelineObjectFactory;
		private PreviewSource m_previewSource;
		/// <summary>
		/// Consumed by the first matching video node and then cleared, so at most one node reuses
		/// it.
		/// </summary>
		private IVideoTimelineObject m_preloadVideoTimelineObject;
		private List<ITimelineObject> m_timelineObjects;
		/// <summary>
		/// A snapshot of the list's contents before the walk. Reused entries are removed from it,
		/// so whatever remains after the walk is unused.
		/// </summary>
		private List<ITimelineObject> m_tempTimelineObjects;
		private Dictionary<String, ITimelineObject> m_timelineObjectMap;

		private Stack<CompositionMediaDescriptor> m_compositionMediaDescriptorStack;
		private Stack<IVideoCompositionTimelineObject> m_videoCompositionTimelineObjectStack;

		public TimelineObjectCreationVisitor(ITimelineObjectFactory timelineObjectFactory,
											PreviewSource previewSource,
											IVideoTimelineObject preloadVideoTimelineObject,
											List<ITimelineObject> timelineObjects,
											Dictionary<String, ITimelineObject> timelineObjectMap)
		{
			m_timelineObjectFactory = timelineObjectFactory;
			m_previewSource = previewSource;
			m_preloadVideoTimelineObject = preloadVideoTimelineObject;

			// The caller's list and map are cleared in place, so the copy must be taken before
			// Clear or the old objects would be lost.
			m_tempTimelineObjects = new List<ITimelineObject>();
			m_tempTimelineObjects.AddRange(timelineObjects);
			m_timelineObjects = timelineObjects;
			m_timelineObjects.Clear();
			m_timelineObjectMap = timelineObjectMap;
			m_timelineObjectMap.Clear();

			m_compositionMediaDescriptorStack = new Stack<CompositionMediaDescriptor>();
			m_videoCompositionTimelineObjectStack = new Stack<IVideoCompositionTimelineObject>();
		}

		public List<ITimelineObject> UnusedOriginalTimelineObjects
		{
			get
			{
				return m_tempTimelineObjects;
			}
		}

		/// <summary>
		/// The descriptor spans the section's own duration starting from zero, while the
		/// composition object is placed at the section's absolute range. Example: a section from
		/// 200 to 500 gives CueOut and MediaDuration of 300.
		/// </summary>
		public void Visit(ISectionNode sectionNode)
		{
			var mediaDuration = sectionNode.End - sectionNode.Start;

			var compositionMediaDescriptor = new CompositionMediaDescriptor();
			compositionMediaDescriptor.CueIn = 0;
			compositionMediaDescriptor.CueOut = mediaDuration;
			compositionMediaDescriptor.SyncOffset = 0;
			compositionMediaDescriptor.MediaDuration = mediaDuration;
			compositionMediaDescriptor.PixelAspectRatio = 1;
			compositionMediaDescriptor.FrameType = 1;
			m_compositionMediaDescriptorStack.Push(compositionMediaDescriptor);

			var videoCompositionTimelineObject = m_timelineObjectFactory.CreateVideoCompositionTimelineObject(sectionNode.Id, compositionMediaDescriptor, m_previewSource);
			videoCompositionTimelineObject.Start = sectionNode.AbsoluteStart;
			videoCompositionTimelineObject.End = sectionNode.AbsoluteEnd;
			m_videoCompositionTimelineObjectStack.Push(videoCompositionTimelineObject);

			m_timelineObjects.Add(videoCompositionTimelineObject);
			// Dictionary.Add throws on a duplicate key, so section ids must be unique among all
			// timeline objects added to the map.
			m_timelineObjectMap.Add(videoCompositionTimelineObject.Id, videoCompositionTimelineObject);

			// The stacks are popped after the children are visited, so the nesting is restored for
			// the section's siblings.
			Visit(sectionNode as IGroup);

			m_compositionMediaDescriptorStack.Pop();
			m_videoCompositionTimelineObjectStack.Pop();
		}

		public void Visit(IGroup group)
		{
			for (int i = 0; i < group.ChildCount; i++)
			{
				var node = group.Children[i];
				node.Accept(this);
			}
		}

		public void Visit(IVideoNode videoNode)
		{
			IVideoTimelineObject videoTimelineObject = null; 

			MediaDescriptor mediaDescriptor = null;
			if (m_preloadVideoTimelineObject != null)
			{
				mediaDescriptor = m_preloadVideoTimelineObject.MediaDescriptor as MediaDescriptor;
			}

			// Reuse requires the preloaded descriptor to refer to real media and all three paths
			// to match the node exactly.
			if ((m_preloadVideoTimelineObject != null)
			 && (mediaDescriptor != null)
			 && (mediaDescriptor.IsMedialess == false)
			 && (mediaDescriptor.MediaPath == videoNode.MediaPath)
			 && (mediaDescriptor.PreviewPath == videoNode.PreviewPath)
			 && (mediaDescriptor.PDPreviewPath == videoNode.PDPreviewPath))
			{
				// Re use preloaded video timeline object
				// (prevents heavy opening/closing videos)
				videoTimelineObject = m_preloadVideoTimelineObject;
				m_preloadVideoTimelineObject = null;
				mediaDescriptor.UpdateFrom(videoNode, true);
				videoTimelineObject.Id = videoNode.Id;
			}
			else
			{
				mediaDescriptor = new MediaDescriptor(videoNode);
				// Create new video timeline object
				var previewSource = mediaDescriptor.GetPreviewSource(m_previewSource);
				// Only PreviewDocumentDrawingSource from the node's descriptor is kept; any other
				// result falls back to the visitor's preview source.
				if (previewSource != PreviewSource.PreviewDocumentDrawingSource)
				{
					previewSource = m_previewSource;
				}

				// Inside a section the node becomes a track of the innermost composition, and its
				// descriptor is added to that composition's descriptor. No earlier object is
				// reused on this path.
				if (m_compositionMediaDescriptorStack.Count > 0)
				{
					var videoTrackTimelineObject = m_timelineObjectFactory.CreateVideoTrackTimelineObject(videoNode.Id, mediaDescriptor, previewSource);
					var compositionMediaDescriptor = m_compositionMediaDescriptorStack.Peek();
					compositionMediaDescriptor.AddMediaDescriptor(mediaDescriptor);
					var videoCompositionTimelineObject = m_videoCompositionTimelineObjectStack.Peek();
					videoTrackTimelineObject.ParentVideoCompositionTimelineObject = videoCompositionTimelineObject;
					videoCompositionTimelineObject.AddChild(videoTrackTimelineObject);
					videoTimelineObject = videoTrackTimelineObject;
				}
				else
				{
					// Outside sections the old objects are searched by id. A match is moved back
					// into the list and map with the node's new range and an updated descriptor,
					// and the method returns early.
					for (int i = 0; i < m_tempTimelineObjects.Count; i++)
					{
						var originalTimelineObject = m_tempTimelineObjects[i];
						if (videoNode.Id == originalTimelineObject.Id)
						{
							// Re use previous timeline object (prevents heavy opening/closing of media!)
							m_tempTimelineObjects.RemoveAt(i);
							originalTimelineObject.Start = videoNode.AbsoluteStart;
							originalTimelineObject.End = videoNode.AbsoluteEnd;

							var updatableTimelineObject = originalTimelineObject as IVideoTimelineObject;
							if ((updatableTimelineObject != null) && (updatableTimelineObject.MediaDescriptor != null))
							{
								var mediaDescriptorUpdatable = updatableTimelineObject.MediaDescriptor as IMediaDescriptorUpdate;
								if (mediaDescriptorUpdatable != null)
								{
									mediaDescriptorUpdatable.UpdateFrom(videoNode, false);
								}
							}

							m_timelineObjects.Add(originalTimelineObject);
							m_timelineObjectMap.Add(originalTimelineObject.Id, originalTimelineObject);
							return;
						}
					}

					// Create new video timeline object
					videoTimelineObject = m_timelineObjectFactory.CreateVideoTimelineObject(videoNode.Id, mediaDescriptor, previewSource);
				}
			}

			// add Timeline object
			videoTimelineObject.Start = videoNode.AbsoluteStart;
			videoTimelineObject.End = videoNode.AbsoluteEnd;

			m_timelineObjects.Add(videoTimelineObject);
			m_timelineObjectMap.Add(videoTimelineObject.Id, videoTimelineObject);

			return;
		}

        /// <summary>
        /// Live video objects are added to the list but not to the id map, and a new one is created
        /// on every visit.
        /// </summary>
        public void Visit(ILiveVideoNode liveVideoNode)
        {
            var timelineObject = m_timelineObjectFactory.CreateLiveVideoTimelineObject(
                liveVideoNode.CaptureDevicePath, 
                new VideoOrientation(liveVideoNode.VideoOrientation));

            timelineObject.Start = liveVideoNode.AbsoluteStart;
            timelineObject.End = liveVideoNode.AbsoluteEnd;

            m_timelineObjects.Add(timelineObject);
        }
	}
}
