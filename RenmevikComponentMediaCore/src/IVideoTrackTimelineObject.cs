/*
 * A video timeline object for one track, initialised with a track visual object and linked to a
 * settable parent composition.
 */
using System;

namespace Renmevik.Component.MediaCore;

public interface IVideoTrackTimelineObject : IVideoTimelineObject, ITimelineObject, IDisposable
{
    void Init(IVideoTrackVisualObject videoTrackVisualObject);
    bool IsInitialized { get; }
    IVideoCompositionTimelineObject ParentVideoCompositionTimelineObject { get; set; }
    IVideoTrackVisualObject VideoTrackVisualObject { get; }
}
