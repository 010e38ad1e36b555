using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// The timeline object of a live video.
/// </summary>
public interface ILiveVideoTimelineObject : ITimelineObject, IDisposable
{
}
