/*
 * Creates each kind of timeline object. Plain video is built from an IMediaDescriptor, composition
 * from a CompositionMediaDescriptor and track from a concrete MediaDescriptor, and each of these
 * takes an id and a preview source. Live video is built from a capture device path and an
 * orientation.
 */
using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface ITimelineObjectFactory : IDisposable
{
    IVideoTimelineObject CreateVideoTimelineObject(string id, IMediaDescriptor mediaDescriptor, PreviewSource previewSource);
    IVideoCompositionTimelineObject CreateVideoCompositionTimelineObject(string id, CompositionMediaDescriptor compositionMediaDescriptor, PreviewSource previewSource);
    IVideoTrackTimelineObject CreateVideoTrackTimelineObject(string id, MediaDescriptor mediaDescriptor, PreviewSource previewSource);
    ILiveVideoTimelineObject CreateLiveVideoTimelineObject(string captureDevicePath, VideoOrientation orientation);
}
