/*
 * Exposes a buffer source's audio circular buffer, audio format and sample store, under
 * reference-counted disposal.
 */
using Renmevik.Common;

namespace Renmevik.Component.MediaCore
{
    public interface IAudioBufferSource : Renmevik.Component.Media.IMediaBufferSource, IRefCountedDisposable
    {
        IMediaCircularBuffer AudioBuffer { get; }

        IAudioFormat AudioFormat { get; }

        IMediaSampleStore AudioSampleStore { get; }
    }
}
