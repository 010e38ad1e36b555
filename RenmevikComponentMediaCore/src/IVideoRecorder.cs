/*
 * A media recorder that also exposes a master clock.
 */
using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVideoRecorder : IMediaRecorder, IDisposable
{
    IClock MasterClock { get; }
}
