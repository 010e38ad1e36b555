namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// Flags and tuning values describing how the platform's video component behaves, so shared
    /// code can adapt to it.
    /// </summary>
    public interface IPlatformVideoCapabilities
    {
        /// <summary>
        /// Some Windows format and codecs don't really decode their first frame when opened, even after some
        /// "buffering".  These formats/codecs require an actual "Play" to get them to behave corrrectly.
        /// </summary>
        bool RequiresInitialPlay { get; }

        /// <summary>
        /// The platform supports in-place playback, without destroying and re-opening the media 
        /// when playback resumes (or initiates again) after a pause.
        /// 
        /// An exemple of non supporting implementation, is Android where after a Media.Pause(), one need to 
        /// disconenct and reconnect since after playing, or even after playing, the media will not play anymore
        /// 
        /// Technically speaking, this is about supporting this sequence of calls:
        ///     Play();
        ///     Pause();
        ///     Play();
        /// 
        /// </summary>
        bool SupportsInPlacePlayback { get; }

        /// <summary>
        /// Does the platform supports MediaReady events (in normal conditions)
        /// This is used to notify the app that the media can be opened.
        /// Some platforms currently does not notify this.
        /// </summary>
        bool SupportsMediaReady { get; }

        /// <summary>
        /// Does the component supports exact video positioning. Windows and related exported classes are not
        /// in is that list. Android is there.
        /// </summary>
        bool SupportsExactPositioning { get; }

        /// <summary>
        /// Does the component supports native stepping
        /// </summary>
        bool SupportsNativeStepping { get; }

        /// <summary>
        /// Does the component supports preloading
        /// </summary>
        bool SupportsPreloading { get; }

        /// <summary>
        /// Does the component support progresive downloading such as for network streaming
        /// </summary>
        bool SupportsAdvancedProgressiveDownload { get; }

        /// <summary>
        /// Can a video preview be provided?
        /// </summary>
        bool SupportsPreviewImage { get; }
        /// <summary>
        /// Together with the two counts below, this limits how many video elements may exist at the
        /// same time.
        /// </summary>
        bool IsSingleton { get; }
        int MaxConnectedCount { get; }
        int MaxIncompleteCount { get; }
        /// <summary>
        /// Offset applied when positioning to make up for the platform's positioning behaviour.
        /// </summary>
        long CorrectionForPositioning { get; }

        /// <summary>
        /// Does the video element implementation, must seek to end before changing source (at least for Android)
        /// This is also the app choice, they can always choose to do it, but we leave this choice to the platform
        /// to do it themselves.
        /// </summary>
        bool MustSeekToEnd { get; }
        /// <summary>
        /// When true, a step must follow a pause for the shown frame to match the position.
        /// </summary>
        bool MustStepAfterPause { get; }
        /// <summary>
        /// Delay in milliseconds before the position reflects a native step.
        /// </summary>
        int NativeSteppingVideoPositionDelayMS { get; }
        long VideoTruncation { get; }
        /// <summary>
        /// Offset from cue-out at which the end counts as reached.
        /// </summary>
        long CueOutReachedOffset { get; }
        int UpdateToFillBufferRatio { get; }
    }
}
