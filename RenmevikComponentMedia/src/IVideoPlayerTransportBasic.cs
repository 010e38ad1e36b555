
/*
 * Contract for a player's transport. It reports state and the last play or pause state, preview
 * source, video, composer and smart positions, durations, playback rate, composition frame rate,
 * and buffering and download progress. Capability flags such as CanPlay and CanStepFrames pair
 * with the commands they guard. Seeking and stepping take a PositioningMode, and position rounding
 * takes a VideoPositionRoundingMode.
 */
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The transport of a player: its state and position, play, pause, stop, step and seek.
    /// </summary>
    public interface IVideoPlayerTransportBasic
    {
        TransportState TransportState { get; }
        TransportState LastPlayPauseState { get; }
        PreviewSource PreviewSource { get; }
        long VideoPosition { get; }
        long ComposerPosition { get; }
        /// <summary>
        /// Composer positions come as both a position and a field position. GetFieldIndex likewise
        /// turns a video position into a field index under a rounding mode.
        /// </summary>
        long ComposerFieldPosition { get; }
        long SmartVideoPosition { get; }
        long VideoDuration { get; }
        long CompositionDuration { get; }
        double PlaybackRate { get; set; }
        FrameRate CompositionFrameRate { get; }
        bool HasPendingVideoPosition { get; }
        double BufferingProgress { get; }
        double DownloadProgress { get; }
        bool IsReady { get; }
        bool CanPlay { get; }
        bool CanPause { get; }
        bool CanTogglePlayPause { get; }
        bool CanStop { get; }
        bool CanStepFrames(int nFrames);
        void Play();
        void PlayTo(long composerPosition);
        void Pause();
        void TogglePlayPause();
        void Stop();
        void Stop(long stopPosition);
        void StepFrames(int nFrames, PositioningMode positioningMode);
        /// <summary>
        /// Besides the rounding mode, a seek takes a SetPositionPlayMode and a PositioningMode, and
        /// returns a bool.
        /// </summary>
        bool SetVideoPosition(long videoPosition, SetPositionPlayMode newPlayMode, PositioningMode positioningMode, VideoPositionRoundingMode vprm);
        long RoundVideoPosition(long videoPosition, VideoPositionRoundingMode vprm);
        long GetFieldIndex(long videoPosition, VideoPositionRoundingMode vprm);
    }
}
