/*
 * Walks groups to find a video node whose timeline object comes straight after the one playing at
 * a given time, and starts preloading it shortly before it begins. For such a node it creates a
 * drawing object holding a new video visual object, stores it in the shared map under the node id,
 * and asks the timeline object to preload. Nodes already in the map are skipped.
 */
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
	public class PreloadVisitor :
		IVisitor<IGroup>,
		IVisitor<IVideoNode>

	{
		private IVisualObjectFactory m_visualObjectFactory;
		private List<ITimelineObject> m_timelineObjects;
		private Dictionary<string, DrawingObject> m_drawingObjectMap;
		private long m_time;

		public PreloadVisitor(IDrawingDevice drawingDevice,
							  IVisualObjectFactory visualObjectFactory,
							  List<ITimelineObject> timelineObjects,
							  Dictionary<string, DrawingObject> drawingObjectMap,
							  long time)
		{
			m_visualObjectFactory = visualObjectFactory;
			m_timelineObjects = timelineObjects;
			m_drawingObjectMap = drawingObjectMap;
			m_time = time;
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
			// Only the first timeline object whose [Start, End) range contains m_time counts as
			// current; if there is none, nothing is preloaded.
			if (m_drawingObjectMap.ContainsKey(videoNode.Id) == false)
			{
				ITimelineObject currentTimelineObject = null;
				int currentTimelineObjectIndex = -1;
				for (int i = 0; i < m_timelineObjects.Count; i++)
				{
					var timelineObject = m_timelineObjects[i];
					if (m_time >= timelineObject.Start && m_time < timelineObject.End)
					{
						currentTimelineObject = timelineObject;
						currentTimelineObjectIndex = i;
						break;
					}
				}
				if (currentTimelineObjectIndex < 0)
				{
					return;
				}

				int nextTimelineObjectIndex = -1;
				IGenericVideoTimelineObject videoTimelineObject = null;
				for (int i = 0; i < m_timelineObjects.Count; i++)
				{
					var timelineObject = m_timelineObjects[i];
					if (timelineObject.Id == videoNode.Id)
					{
						videoTimelineObject = (IGenericVideoTimelineObject)timelineObject;
						nextTimelineObjectIndex = i;
						break;
					}
				}

				if (videoTimelineObject == null)
				{
					// Every video node must have a timeline object with its id. A missing one
					// throws here, and the cast throws if the object is not a generic video
					// timeline object.
					throw new MediaComponentException("DrawingVisitor.Video: videoTimelineObject == null");
				}

				// Preloads only the object directly after the current one in list order, and only
				// once m_time is past a window that opens ten seconds, converted to reference
				// time, before its start and is also after the current object's start. Example: a
				// next start at 100 s opens the window at 90 s, so time 95 s preloads and 85 s
				// does not.
				if (nextTimelineObjectIndex == (currentTimelineObjectIndex + 1))
				{
					var preoaderWindowStart = videoTimelineObject.Start - TimeConversion.SecondsToReferenceTime(10);
					if ((m_time > preoaderWindowStart) && (m_time > currentTimelineObject.Start))
					{
						var theDrawingObject = new DrawingObject(videoNode);
						m_drawingObjectMap[videoNode.Id] = theDrawingObject;
						IVideoVisualObject videoVisualObject = m_visualObjectFactory.CreateVideoVisualObject(videoTimelineObject);
						theDrawingObject.VisualObjects.Add(videoVisualObject);

						videoTimelineObject.PreloadIfRequired();
					}
				}
			}
		}
	}
}
