/*
 * Acts as a video element with nothing to play. Every transport call except SetPosition does
 * nothing, and the properties report an element that is paused, fully buffered and downloaded,
 * with zero duration. SetPosition, Source, IsVisible, Volume, PlaybackRate and FrameRate only
 * store values, which the matching getters hand back, so a caller driving it like a real element
 * sees its last settings echoed. No event is ever raised, which is why the unused-event warning is
 * turned off around the event declarations.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Renmevik.Common;
    using Renmevik.Component.Media;
    using Renmevik.Component.MediaCore;

    /// <summary>
    /// The video element of a video timeline object without media: there is nothing to open or
    /// play, so it raises no media event, stays paused at the last position it was set to and
    /// has no duration. Any number of them can be used at once.
    /// </summary>
    public class MedialessVideoElement : DisposableObject, IVideoElement, IInternalVideoElementEvents
    {
        private MediaPathList m_source;
        private bool m_isVisible;
        private long m_position;
        /// <summary>
        /// Volume and PlaybackRate start at 1.0 and keep that value until a caller sets them.
        /// </summary>
        private double m_volume = 1.0;
        private double m_playbackRate = 1.0;
        private FrameRate m_frameRate;

        public MedialessVideoElement()
        {
        }

        /// <summary>
        /// Nothing to release: none of the fields holds anything that needs disposing.
        /// </summary>
        protected override void DisposeDerived()
        {
        }

#pragma warning disable 67 // without media none of these happen
        public event VideoEventHandler MediaReady;
        public event VideoEventHandler MediaOpened;
        public event VideoExceptionEventHandler MediaFailed;
        public event VideoEventHandler TransportStateChanged;
        public event VideoEventHandler BufferingProgressChanged;
        public event VideoEventHandler DownloadProgressChanged;
        public event VideoEventHandler VideoPositionChanged;
        public event VideoEventHandler EndOfStreamReached;
#pragma warning restore 67

        public void Play()
        {
        }

        public void Pause()
        {
        }

        /// <summary>
        /// Stepping leaves Position unchanged; only SetPosition moves it.
        /// </summary>
        public void StepFields(long nFields, PositioningMode positioningMode)
        {
        }

        /// <summary>
        /// Only stores the value: positioningMode is ignored and no VideoPositionChanged follows,
        /// so Position later returns exactly this number.
        /// </summary>
        public void SetPosition(long position, PositioningMode positioningMode)
        {
            m_position = position;
        }

        public bool SupportsNativeStepping
        {
            get { return false; }
        }

        public bool SupportsPreloading
        {
            get { return false; }
        }

        public bool IsSingleton
        {
            get { return false; }
        }

        /// <summary>
        /// int.MaxValue puts no limit on how many of these may be connected or incomplete at once.
        /// </summary>
        public int MaxConnectedCount
        {
            get { return int.MaxValue; }
        }

        public int MaxIncompleteCount
        {
            get { return int.MaxValue; }
        }

        /// <summary>
        /// Zero, because SetPosition lands exactly on the requested value.
        /// </summary>
        public long CorrectionForPositioning
        {
            get { return 0; }
        }

        public bool HasVariableDuration
        {
            get { return false; }
        }

        public MediaPathList Source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set { m_isVisible = value; }
        }

        public bool AutoPlay
        {
            get { return false; }
        }

        public TransportState TransportState
        {
            get { return TransportState.Paused; }
        }

        public long Position
        {
            get { return m_position; }
        }

        /// <summary>
        /// Always zero, whatever Source holds.
        /// </summary>
        public long Duration
        {
            get { return 0; }
        }

        public double Volume
        {
            get { return m_volume; }
            set { m_volume = value; }
        }

        /// <summary>
        /// Always reports complete, because there is nothing to fetch.
        /// </summary>
        public double DownloadProgress
        {
            get { return 1.0; }
        }

        public double DownloadProgressOffset
        {
            get { return 0.0; }
        }

        /// <summary>
        /// Always reports full, with zero BufferingTime, because there is nothing to buffer.
        /// </summary>
        public double BufferingProgress
        {
            get { return 1.0; }
        }

        public long BufferingTime
        {
            get { return 0; }
        }

        public double PlaybackRate
        {
            get { return m_playbackRate; }
            set { m_playbackRate = value; }
        }

        public FrameRate FrameRate
        {
            get { return m_frameRate; }
            set { m_frameRate = value; }
        }
    }
}
