using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// Platform video player contract covering transport, stepping, positioning and capability flags.
/// </summary>
public interface IVideoElement : IVideoElementEvents, IDisposable
{
    #region Playback
    void Play();
    void Pause();

    /// <summary>
    /// Steps a given number of fields forward or backward
    /// </summary>
    /// <param name="nFields">
    /// The number of fields to step and the direction. Positive values steps forward, negatives step backwards
    /// Setting this value to zero is undefined behaviour and it may not product any effect.
    /// </param>
    /// <param name="positioningMode">
    /// Tells where the element will be positionned
    /// </param>
    /// <exception cref="InvalidOperationException">
    /// If the element does not support stepping.
    ///</exception>    
    void StepFields(long nFields, PositioningMode positioningMode);
    /// <summary>
    /// Unlike StepFields, this jumps to an absolute position.
    /// </summary>
    void SetPosition(long position, PositioningMode positioningMode);

    /// <summary>
    /// Indiciates if the element supports native stepping. Stepping with the JumpToPrevFrame and
    /// JumpToNextFrame event is one thing. 
    /// </summary>
    bool SupportsNativeStepping { get; }

    /// <summary>
    /// Indiciates if the element supports native preloading.
    /// </summary>
    bool SupportsPreloading { get; }

    /// <summary>
    /// Indiciates if the element supports supports multiple instance or is a singleton
    /// </summary>
    bool IsSingleton { get; }

    /// <summary>
    /// Indicates how many instances (connected) of this VideoElement element can be used simultaneously.
    /// </summary>
    int MaxConnectedCount { get; }

    /// <summary>
    /// Indicates how many instances (incomplete) of this VideoElement element can be used simultaneously.
    /// </summary>
    int MaxIncompleteCount { get; }

    /// <summary>
    /// Offset applied to positioning on this element.
    /// </summary>
    long CorrectionForPositioning { get; }

    /// <summary>
    /// Indicates that duration is variable and may only be know by the core player after
    /// it has decoded the media 
    /// </summary>
    bool HasVariableDuration { get; }


    #endregion Playback

    #region Positioning
    MediaPathList Source { get; set; }
    bool IsVisible { get; set; }
    bool AutoPlay { get; }
    TransportState TransportState { get; }
    long Position { get; }
    long Duration { get; }
    double Volume { get; set; }
    double DownloadProgress { get; }
    /// <summary>
    /// Offset to add to DownloadProgress when the download does not begin at the start of the
    /// media.
    /// </summary>
    double DownloadProgressOffset { get; }
    double BufferingProgress { get; }
    long BufferingTime { get; }

    double PlaybackRate { get; set; }
    FrameRate FrameRate { get; set; }
    #endregion Positioning
}
