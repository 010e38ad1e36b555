/*
 * Internal player contract. SetSource takes a URL, frame rate, output surface, clock and context,
 * and PrepareAsync prepares playback. Play, Pause, seeking and frame stepping then drive it.
 * Events report failure, preparation, state changes, end of stream, position, download progress
 * and positioning-mode changes.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Content;
    using Renmevik.Component.Media;
    using System;

    public interface IMediaPlayerInternal
    {
        event EventHandler<MediaFailedException> MediaFailed;
        event EventHandler MediaPrepared;
        event EventHandler<ExtractorMediaPlayer.InternalState> StateChanged;
        event EventHandler EndOfStreamReached;
        event EventHandler VideoPositionChanged;
        event VideoEventHandler DownloadProgressChanged;
        event EventHandler PositioningModeChanged;

        /// <summary>
        /// Settable as well as reported through StateChanged, so callers can set the state
        /// directly.
        /// </summary>
        ExtractorMediaPlayer.InternalState State { get; set; }
        bool IsShuttling { get; }
        PositioningMode PositioningMode { get; }
        int LastJoggingDir { get; }
        double DownloadProgress { get; }
        double DownloadProgressOffset { get; }
        long Position { get; }
        long Duration { get; }
        bool HasVariableDuration { get; }
        double PlaybackRate { get; set; }

        bool SetSource(string url, FrameRate frameRate, SurfaceWrapper surfaceWrapper, IPlayerClock playerClock, Context context);
        void InterruptSetSourceIfRequired();
        void PrepareAsync();

        bool Play();
        bool Pause();
        void SeekTo(long relativePosition, PositioningMode positioningMode);
        void StepFrames(int nFrames, PositioningMode positioningMode);
        int GetLimitedSteppableFrames(int nFrames);
        void SetVolume(float volume);

        void Reset();
        void Destroy();
    }
}
