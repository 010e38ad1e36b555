using System;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// One reader's view of a media buffer, with its own cue range.
    /// </summary>
    public interface IMediaBufferSourceAccessor : IAudioVideoBufferSource, IDisposable
    {
        string Path { get; }
        long SetCueIn(long cueIn);
        long SetCueOut(long cueOut);
        long CueIn { get; }
        long CueOut { get; }
    }
}
