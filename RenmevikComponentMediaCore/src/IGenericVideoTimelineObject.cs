/*
 * Declares the full contract for a video item placed on a timeline. It joins the timeline,
 * fullscreen and video event interfaces with transport control, positioning and progress readouts.
 * Init receives an IVideoElement, the same type that VideoElement returns, together with a visual
 * object. Positions and durations are long values. A VideoPositionRoundingMode is passed wherever
 * a position is activated, set, rounded or turned into a field index.
 */
using System;
using VAST.Common;
using Renmevik.Common;
using Renmevik.LibraryCore.MediaComponent;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IGenericVideoTimelineObject : IVideoTimelineObject, IGenericTimelineObject, IVideoElementFullscreen, IVideoControlEvents, IVideoElementEvents, IDisposable
{
    void Init(IVideoElement videoElement, IVisualObject visualObject);
    IVideoElement VideoElement { get; }
    bool IsInitialized { get; }
    bool IsComplete { get; }
    bool IsConnected { get; }
    bool IsMediaReadyButNotOpenedYet { get; }
    void PauseIfNoPendingPlay();
    void PreloadIfRequired();
    void Activate(long position, bool bPlay, VideoPositionRoundingMode vprm);
    /// <summary>
    /// The two flags choose whether deactivation also disconnects and whether it seeks to the end;
    /// IsConnected exposes the connection state.
    /// </summary>
    void Deactivate(bool bDisconnect, bool bSeekToEnd);

    long UpdateDuration(long shift);

    bool HasMedia { get; }

    event CheckPlayToVideoPositionReachedCallback CheckPlayToVideoPositionReached;

    #region IVideoPositioning

    TransportState TransportState { get; }
    TransportState LastPlayPauseState { get; }
    long VideoPosition { get; }
    long SmartVideoPosition { get; }
    long VideoDuration { get; }
    VideoOrientationEnum VideoOrientation { get; }
    double PlaybackRate { get; set; }


    /// <summary>
    /// Return whether an asynchronous positioning requests was requested but not yet acheived
    /// </summary>
    bool HasPendingVideoPosition { get; }

    double BufferingProgress { get; }
    double DownloadProgress { get; }

    IProgressiveDownloadManager ProgressiveDownloadManager { get; }

    void Play();
    void ForcePlay();
    void Pause();
    void TogglePlayPause();
    void Stop(long playRangeStart);
    void StepFrames(int nFrames, PositioningMode positioningMode);
    bool SetVideoPosition(long videoPosition, PositioningMode positioningMode, VideoPositionRoundingMode vprm);
    long RoundVideoPosition(long videoPosition, VideoPositionRoundingMode vprm);
    long GetFieldIndex(long videoPosition, VideoPositionRoundingMode vprm);
    #endregion IVideoPositioning
}
