/*
 * A timeline object that holds an indexed list of track timeline objects and is paired with a
 * composition visual object; tracks expose a settable parent link back to it.
 */
using System;

namespace Renmevik.Component.MediaCore;

public interface IVideoCompositionTimelineObject : ITimelineObject, IDisposable
{
    IVideoCompositionVisualObject VideoCompositionVisualObject { get; }
    int ChildCount { get; }
    void AddChild(IVideoTrackTimelineObject timelineObject);
    void RemoveChild(IVideoTrackTimelineObject timelineObject);
    IVideoTrackTimelineObject GetChild(int index);
}
