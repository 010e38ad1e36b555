/*
 * A timeline object that carries the media descriptor for its video.
 */
using System;
using Renmevik.LibraryCore.MediaComponent;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVideoTimelineObject : ITimelineObject, IDisposable
{
    IMediaDescriptor MediaDescriptor { get; }
}
