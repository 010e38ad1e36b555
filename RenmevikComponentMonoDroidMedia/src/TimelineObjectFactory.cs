/*
 * Builds the timeline objects that the media core asks for, one method per kind. The video and
 * composition objects get the capabilities given to the constructor, so every object from one
 * factory shares them. Track objects are built from the descriptor and preview source alone. Live
 * capture is refused, and disposal has nothing extra to release.
 */
using System;

namespace Renmevik.Component.MonoDroidMedia
{
	public class TimelineObjectFactory : Renmevik.Common.DisposableObject,
		Renmevik.Component.MediaCore.ITimelineObjectFactory
	{
		Component.MediaCore.IPlatformVideoCapabilities m_videoCapabilities;

		public TimelineObjectFactory(Component.MediaCore.IPlatformVideoCapabilities videoCapabilities)
		{
			// Kept for the life of the factory and passed to each video and composition object it
			// creates.
			m_videoCapabilities = videoCapabilities;
		}

		protected override void DisposeDerived()
		{
		}

		public Component.MediaCore.IVideoTimelineObject CreateVideoTimelineObject(string id,
			Component.Media.IMediaDescriptor mediaDescriptor,
			Component.Media.PreviewSource previewSource)
		{
			var videoTimelineObject = new MediaCore.GenericVideoTimelineObject(id, mediaDescriptor, previewSource,
				m_videoCapabilities);
			return videoTimelineObject;
		}

		public Component.MediaCore.IVideoCompositionTimelineObject CreateVideoCompositionTimelineObject(string id,
			Component.Media.CompositionMediaDescriptor compositionMediaDescriptor,
			Component.Media.PreviewSource previewSource)
		{
			var videoTimelineObject = new MediaCore.GenericVideoCompositionTimelineObject(id, compositionMediaDescriptor,
				previewSource, m_videoCapabilities);
			return videoTimelineObject;
		}

		public Component.MediaCore.IVideoTrackTimelineObject CreateVideoTrackTimelineObject(string id,
			Component.Media.MediaDescriptor mediaDescriptor, Component.Media.PreviewSource previewSource)
		{
			// Unlike the other two builders, this one does not pass the video capabilities.
			var videoTimelineObject = new MediaCore.VideoTrackTimelineObject(id, mediaDescriptor,
				previewSource);
			return videoTimelineObject;
		}

		public Component.MediaCore.ILiveVideoTimelineObject CreateLiveVideoTimelineObject(string captureDevicePath,
			Component.Media.VideoOrientation orientation)
		{
			// Live capture objects cannot be made here; any call throws NotSupportedException.
			throw new NotSupportedException();
		}
	}
}
