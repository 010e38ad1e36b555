using System;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// A media buffer with both video and audio.
/// </summary>
public interface IAudioVideoBufferSource : IVideoBufferSource, IAudioBufferSource, IMediaBufferSource, IRefCountedDisposable, IDisposable
{
}
