/*
 * A reference-counted media buffer source that exposes its video circular buffer, video format and
 * sample store.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVideoBufferSource : IRefCountedDisposable, IMediaBufferSource, IDisposable
{
    IMediaCircularBuffer VideoBuffer { get; }
    IVideoFormat VideoFormat { get; }
    IMediaSampleStore VideoSampleStore { get; }
}
