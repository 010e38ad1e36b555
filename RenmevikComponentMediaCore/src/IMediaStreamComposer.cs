using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// Raised once the stream's formats are known; either format argument may be absent for a stream
/// lacking that track.
/// </summary>
public delegate void MediaIdentifiedHandler(
        object sender, IVideoFormat video, IAudioFormat audio);
/// <summary>
/// Extends the shared composer contract with format details and a sample sink for captured media.
/// </summary>
public interface IMediaStreamComposer : Renmevik.Component.Media.IMediaStreamComposer, IDisposable
{
    event MediaIdentifiedHandler MediaIdentified;
    /// <summary>
    /// Write-only; composed samples are pushed into this sink.
    /// </summary>
    IMediaSampleSink MediaSampleSink { set; }
    FrameRate FrameRate { get; }
    IVideoFormat VideoFormat { get; }
    IAudioFormat AudioFormat { get; }
    /// <summary>
    /// These use the VAST.Common MediaType, not the local enum of the same name.
    /// </summary>
    VAST.Common.MediaType VideoMediaType { get; }
    VAST.Common.MediaType AudioMediaType { get; }
    /// <summary>
    /// Bitrate of the source video as originally reported, before any throttle.
    /// </summary>
    int OriginalVideoKps { get; }

    /// <summary>
    /// Get the maximum number of kilobits per second that the stream may be using.
    /// This value is available immediately if the throttle is set; otherwise,
    /// the value is not available (returns 0) until the recording starts.
    /// </summary>
    float BandwidthThrottle { get; set; }
}
