/*
 * Merges two track elements into one video element on a shared time line. A subclass fills
 * m_videoElements and registers each element's events. The handlers find the sender by reference
 * in that array, track readiness per slot and raise the composition's events with itself as
 * sender. A track's offset on the time line comes from its range, stored under its media id, less
 * the composition start, so SetCompositionRange and SetTrackRange must both have been called
 * before offsets are non-zero. Each frame is bracketed by BeginFrame, one SetTrackRect per track,
 * then EndFrame.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System;
    using System.Collections.Generic;
    using Renmevik.Common;
    using Renmevik.Component.Media;
    using Renmevik.Component.MediaCore;
    using Renmevik.Math;

    /// <summary>
    /// A composition of two tracks shown as one video element. The subclass puts the two track
    /// elements in m_videoElements; the composition's source gives each its media (the id and path
    /// at the track's index). Transport calls go to every track with media; a track plays its
    /// media shifted by where its range starts in the composition's range. Position and transport
    /// state are those of the track that covers the composition's position (the master), end of
    /// stream that of the track ending last; a track that has ended holds its last frame. The
    /// composition is ready, or opened, once every track with media is.
    /// </summary>
    public abstract class CompositionVideoElementBase : DisposableObject, IVideoElement, IVideoElementComposition, IInternalVideoElementEvents
    {
        /// <summary>
        /// Always two slots. A null slot, or one whose source entry has no path, counts as a track
        /// without media wherever HasMedia is used.
        /// </summary>
        protected IInternalTrackVideoElement[] m_videoElements = new IInternalTrackVideoElement[2];
        protected int m_trackVideoElementCount;

        private MediaPathList m_source;
        /// <summary>
        /// These flag arrays are indexed like m_videoElements. Ready and opened are cleared on
        /// every source change; to-resume is cleared by Pause and set by SetPosition.
        /// </summary>
        private bool[] m_isTrackReady = new bool[2];
        private bool[] m_isTrackOpened = new bool[2];
        private bool[] m_isTrackToResume = new bool[2];
        /// <summary>
        /// Keyed by media id, each value is {start, end} on the same time line as
        /// m_compositionStart; TrackOffset reads only the start.
        /// </summary>
        private Dictionary<string, long[]> m_trackRanges = new Dictionary<string, long[]>();
        private Dictionary<string, Rect2> m_trackRects = new Dictionary<string, Rect2>();
        /// <summary>
        /// Holds the media ids given to SetTrackRect since the last BeginFrame; EndFrame checks the
        /// source's ids against it.
        /// </summary>
        private HashSet<string> m_tracksDrawnThisFrame = new HashSet<string>();
        private long m_compositionStart;
        private long m_compositionEnd;
        /// <summary>
        /// Until SetCompositionRange is called, every TrackOffset is 0, so both tracks start at
        /// composition time 0.
        /// </summary>
        private bool m_hasCompositionRange;
        private Rect2 m_compositionRect = Rect2.Invalid();
        private bool m_isVisible;
        private double m_volume = 1.0;
        private double m_playbackRate = 1.0;
        private FrameRate m_frameRate;

        protected override void DisposeDerived()
        {
            // With m_source null, HasMedia is false for every slot, so the transport calls reach
            // no track afterwards.
            m_source = null;
            m_trackRanges.Clear();
            m_trackRects.Clear();
        }

        #region Track elements

        public event VideoEventHandler MediaReady;
        public event VideoEventHandler MediaOpened;
        public event VideoExceptionEventHandler MediaFailed;
        public event VideoEventHandler TransportStateChanged;
        public event VideoEventHandler BufferingProgressChanged;
        public event VideoEventHandler DownloadProgressChanged;
        public event VideoEventHandler VideoPositionChanged;
        public event VideoEventHandler EndOfStreamReached;

        /// <summary>
        /// The subclass calls this for each element it stores in m_videoElements. An element that
        /// raises events but is not in the array fails the IndexOf lookups, so it never counts as
        /// ready, opened or master.
        /// </summary>
        protected void RegisterVideoElementEvents(IInternalTrackVideoElement element)
        {
            element.MediaReady += OnTrackMediaReady;
            element.MediaOpened += OnTrackMediaOpened;
            element.MediaFailed += OnTrackMediaFailed;
            element.TransportStateChanged += OnTrackTransportStateChanged;
            element.BufferingProgressChanged += OnTrackBufferingProgressChanged;
            element.DownloadProgressChanged += OnTrackDownloadProgressChanged;
            element.VideoPositionChanged += OnTrackVideoPositionChanged;
            element.EndOfStreamReached += OnTrackEndOfStreamReached;
        }

        /// <summary>
        /// Takes the same instance that was registered, so the same handler delegates are removed
        /// from it.
        /// </summary>
        protected void UnregisterVideoElementEvents(IInternalTrackVideoElement element)
        {
            element.MediaReady -= OnTrackMediaReady;
            element.MediaOpened -= OnTrackMediaOpened;
            element.MediaFailed -= OnTrackMediaFailed;
            element.TransportStateChanged -= OnTrackTransportStateChanged;
            element.BufferingProgressChanged -= OnTrackBufferingProgressChanged;
            element.DownloadProgressChanged -= OnTrackDownloadProgressChanged;
            element.VideoPositionChanged -= OnTrackVideoPositionChanged;
            element.EndOfStreamReached -= OnTrackEndOfStreamReached;
        }

        private void OnTrackMediaReady(object sender, VideoEventArgs e)
        {
            // MediaReady is raised once per source, by the track whose flag completes the set.
            // E.g. track 0 ready gives false; track 1 ready then gives true, and track 1's args
            // are raised.
            if (SetTrackFlag(m_isTrackReady, sender) && MediaReady != null)
            {
                MediaReady(this, e);
            }
        }

        private void OnTrackMediaOpened(object sender, VideoEventArgs e)
        {
            if (SetTrackFlag(m_isTrackOpened, sender) && MediaOpened != null)
            {
                MediaOpened(this, e);
            }
        }

        private void OnTrackMediaFailed(object sender, VideoExceptionEventArgs e)
        {
            // Failures pass on at once from any track, whether or not the other tracks are ready.
            if (MediaFailed != null)
            {
                MediaFailed(this, e);
            }
        }

        /// <summary>
        /// Raised for every track: a track's change may change which track is the master.
        /// </summary>
        private void OnTrackTransportStateChanged(object sender, VideoEventArgs e)
        {
            if (TransportStateChanged != null)
            {
                TransportStateChanged(this, e);
            }
        }

        private void OnTrackBufferingProgressChanged(object sender, VideoEventArgs e)
        {
            if (BufferingProgressChanged != null)
            {
                BufferingProgressChanged(this, e);
            }
        }

        private void OnTrackDownloadProgressChanged(object sender, VideoEventArgs e)
        {
            if (DownloadProgressChanged != null)
            {
                DownloadProgressChanged(this, e);
            }
        }

        private void OnTrackVideoPositionChanged(object sender, VideoEventArgs e)
        {
            // A held track sent a position while the composition plays plays on from its frame
            // there (on its last frame, the track ignores it).
            int index = Array.IndexOf(m_videoElements, sender);
            // The flag is cleared before Play, so only the first position after a SetPosition
            // restarts the track.
            if (index >= 0 && m_isTrackToResume[index])
            {
                m_isTrackToResume[index] = false;
                m_videoElements[index].Play();
            }
            // Only the master's events pass, so listeners follow one track; its args are passed
            // unchanged, with no TrackOffset added.
            if (IsMaster(sender) && VideoPositionChanged != null)
            {
                VideoPositionChanged(this, e);
            }
        }

        private void OnTrackEndOfStreamReached(object sender, VideoEventArgs e)
        {
            // The other track's end is not passed on. E.g. offsets 0 and 3000 with durations 5000
            // and 4000: 3000 + 4000 = 7000 > 5000, so only track 1's end is raised.
            if (ReferenceEquals(sender, m_videoElements[LastEndingIndex()]) && EndOfStreamReached != null)
            {
                EndOfStreamReached(this, e);
            }
        }

        /// <summary>
        /// Sets the sender's flag; true when this made every track with media flagged.
        /// </summary>
        private bool SetTrackFlag(bool[] flags, object sender)
        {
            int index = Array.IndexOf(m_videoElements, sender);
            // A sender outside the array gives -1. A flag already set returns false, so a repeated
            // event never raises again.
            if (index < 0 || flags[index])
            {
                return false;
            }
            flags[index] = true;
            // Slots without media are skipped, so a composition with one media is complete once
            // its single track is flagged.
            for (int i = 0; i < m_videoElements.Length; i++)
            {
                if (HasMedia(i) && !flags[i])
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsMaster(object sender)
        {
            return ReferenceEquals(sender, m_videoElements[MasterIndex()]);
        }

        /// <summary>
        /// The first track, unless the second's position on the composition's time line is outside
        /// the first's range (the first has ended, or not begun) or the first is held while the
        /// second plays.
        /// </summary>
        private int MasterIndex()
        {
            if (HasMedia(0) && HasMedia(1))
            {
                // Worked case: track 0 has offset 0 and duration 5000, track 1 has offset 3000 at
                // position 2500. 2500 + 3000 = 5500 >= 5000, so track 1 is master. At position 0
                // it would be 3000, inside track 0's range, so track 0 stays master.
                long position = m_videoElements[1].Position + TrackOffset(1);
                // The last test covers track 0 held paused (e.g. on its last frame) while track 1
                // still plays.
                if (position < TrackOffset(0) || position >= TrackOffset(0) + m_videoElements[0].Duration
                    || (m_videoElements[0].TransportState == TransportState.Paused && m_videoElements[1].TransportState == TransportState.Playing))
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The track ending last on the composition's time line (the first of two ending together).
        /// </summary>
        private int LastEndingIndex()
        {
            // The comparison is strict, so equal end times pick track 0.
            return HasMedia(0) && HasMedia(1) && TrackOffset(1) + m_videoElements[1].Duration > TrackOffset(0) + m_videoElements[0].Duration ? 1 : 0;
        }

        private bool HasMedia(int index)
        {
            // A slot has media when it holds an element and has a source entry with a non-empty
            // path. An index past MediaCount, e.g. slot 1 of a one-media source, gives false.
            return m_source != null && index < m_source.MediaCount && m_videoElements[index] != null
                && !string.IsNullOrEmpty(m_source.GetPath(index));
        }

        private int TrackIndexOf(string mediaId)
        {
            if (m_source == null)
            {
                return -1;
            }
            // Ids past the second slot never match; if an id repeats, the first index wins.
            for (int i = 0; i < m_source.MediaCount && i < m_videoElements.Length; i++)
            {
                if (m_source.GetId(i) == mediaId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Where the track's media starts on the composition's time line (0 until both ranges are
        /// known).
        /// </summary>
        private long TrackOffset(int index)
        {
            long[] range;
            if (!m_hasCompositionRange || m_source == null || index >= m_source.MediaCount
                || !m_trackRanges.TryGetValue(m_source.GetId(index), out range))
            {
                return 0;
            }
            // Worked case: composition start 10000 and track start 13000 give offset 3000. A track
            // starting before the composition gives a negative offset.
            return range[0] - m_compositionStart;
        }

        /// <summary>
        /// Lazy iterator, so HasMedia is re-evaluated each time it is enumerated.
        /// </summary>
        private IEnumerable<IInternalTrackVideoElement> TracksWithMedia()
        {
            for (int i = 0; i < m_videoElements.Length; i++)
            {
                if (HasMedia(i))
                {
                    yield return m_videoElements[i];
                }
            }
        }

        #endregion Track elements

        #region IVideoElement

        public void Play()
        {
            foreach (var element in TracksWithMedia())
            {
                element.Play();
            }
        }

        public void Pause()
        {
            // Pending resumes are cleared first, so a track that shows its frame after this pause
            // is not restarted by OnTrackVideoPositionChanged.
            Array.Clear(m_isTrackToResume, 0, m_isTrackToResume.Length);
            foreach (var element in TracksWithMedia())
            {
                element.Pause();
            }
        }

        public void StepFields(long nFields, PositioningMode positioningMode)
        {
            foreach (var element in TracksWithMedia())
            {
                element.StepFields(nFields, positioningMode);
            }
        }

        /// <summary>
        /// Each track goes to the composition position less its offset (not before its start). A
        /// track held while the composition plays plays again once it shows its frame there.
        /// </summary>
        public void SetPosition(long position, PositioningMode positioningMode)
        {
            // The composition's state is read from the master before any track moves.
            bool isPlaying = TransportState == TransportState.Playing;
            for (int i = 0; i < m_videoElements.Length; i++)
            {
                if (HasMedia(i))
                {
                    // Only a track held paused while the composition plays is marked. E.g. track 0
                    // is on its last frame while track 1 plays: seeking back marks track 0, and
                    // its next position event plays it.
                    m_isTrackToResume[i] = isPlaying && m_videoElements[i].TransportState == TransportState.Paused;
                    // Worked case: position 2000 and offset 3000 give Max(0, -1000) = 0, so the
                    // later track waits at its start.
                    m_videoElements[i].SetPosition(System.Math.Max(0, position - TrackOffset(i)), positioningMode);
                }
            }
        }

        public bool SupportsNativeStepping
        {
            get
            {
                foreach (var element in TracksWithMedia())
                {
                    if (!element.SupportsNativeStepping)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool SupportsPreloading
        {
            get
            {
                foreach (var element in TracksWithMedia())
                {
                    if (!element.SupportsPreloading)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsSingleton
        {
            get { return false; }
        }

        /// <summary>
        /// A composition uses two of the track elements' players at once.
        /// </summary>
        public int MaxConnectedCount
        {
            // Integer division over both slots, e.g. 8 gives 4 and 3 gives 1. It is 0 when slot 0
            // is empty, whatever slot 1 holds.
            get { return m_videoElements[0] != null ? m_videoElements[0].MaxConnectedCount / m_videoElements.Length : 0; }
        }

        public int MaxIncompleteCount
        {
            get { return m_videoElements[0] != null ? m_videoElements[0].MaxIncompleteCount / m_videoElements.Length : 0; }
        }

        public long CorrectionForPositioning
        {
            // Read from slot 0 whether or not it has media.
            get { return m_videoElements[0] != null ? m_videoElements[0].CorrectionForPositioning : 0; }
        }

        public bool HasVariableDuration
        {
            get
            {
                foreach (var element in TracksWithMedia())
                {
                    if (element.HasVariableDuration)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Setting another source gives each track element its media (none for a track without a
        /// path) and waits again for them to be ready.
        /// </summary>
        public MediaPathList Source
        {
            get { return m_source; }
            set
            {
                // The same reference or equal content is a no-op, which keeps the ready and opened
                // flags and the track sources. Null against non-null always goes on.
                if (ReferenceEquals(value, m_source) || (value != null && m_source != null && value.IsEqual(m_source)))
                {
                    return;
                }
                m_source = value;
                for (int i = 0; i < m_videoElements.Length; i++)
                {
                    // Both slots' flags are cleared, so MediaReady and MediaOpened can be raised
                    // again for the new source.
                    m_isTrackReady[i] = false;
                    m_isTrackOpened[i] = false;
                    if (m_videoElements[i] != null)
                    {
                        // HasMedia reads m_source, so this must follow its assignment above. Each
                        // track gets a one-media list built from its index's id and path, or null.
                        m_videoElements[i].Source = HasMedia(i) ? new MediaPathList(m_source.GetId(i), m_source.GetPath(i)) : null;
                    }
                }
            }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set
            {
                m_isVisible = value;
                // Sent to every slot, with or without media, as FrameRate is below.
                foreach (var element in m_videoElements)
                {
                    if (element != null)
                    {
                        element.IsVisible = value;
                    }
                }
            }
        }

        public bool AutoPlay
        {
            get { return false; }
        }

        public TransportState TransportState
        {
            // NotReady when slot 0 has no media, even if slot 1 has.
            get { return HasMedia(0) ? m_videoElements[MasterIndex()].TransportState : TransportState.NotReady; }
        }

        public long Position
        {
            get
            {
                int master = MasterIndex();
                // The master's position is shifted onto the composition's time line, e.g. track 1
                // at 2500 with offset 3000 gives 5500.
                return HasMedia(0) ? m_videoElements[master].Position + TrackOffset(master) : 0;
            }
        }

        /// <summary>
        /// Up to where the last track ends on the composition's time line.
        /// </summary>
        public long Duration
        {
            get
            {
                long duration = 0;
                for (int i = 0; i < m_videoElements.Length; i++)
                {
                    if (HasMedia(i))
                    {
                        // Worked case: 0 + 5000 and 3000 + 4000 give 7000.
                        duration = System.Math.Max(duration, TrackOffset(i) + m_videoElements[i].Duration);
                    }
                }
                return duration;
            }
        }

        public double Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                // Sent only to tracks that have media at the time; the stored value is what the
                // getter returns.
                foreach (var element in TracksWithMedia())
                {
                    element.Volume = value;
                }
            }
        }

        public double DownloadProgress
        {
            get
            {
                double progress = 1.0;
                foreach (var element in TracksWithMedia())
                {
                    // The slowest track decides; with no tracks, 1.0 remains.
                    progress = System.Math.Min(progress, element.DownloadProgress);
                }
                return progress;
            }
        }

        public double DownloadProgressOffset
        {
            // Taken from track 0 only.
            get { return HasMedia(0) ? m_videoElements[0].DownloadProgressOffset : 0.0; }
        }

        public double BufferingProgress
        {
            get
            {
                double progress = 1.0;
                foreach (var element in TracksWithMedia())
                {
                    progress = System.Math.Min(progress, element.BufferingProgress);
                }
                return progress;
            }
        }

        public long BufferingTime
        {
            get
            {
                long time = 0;
                foreach (var element in TracksWithMedia())
                {
                    // The longest wait among the tracks decides.
                    time = System.Math.Max(time, element.BufferingTime);
                }
                return time;
            }
        }

        public double PlaybackRate
        {
            get { return m_playbackRate; }
            set
            {
                m_playbackRate = value;
                foreach (var element in TracksWithMedia())
                {
                    element.PlaybackRate = value;
                }
            }
        }

        public FrameRate FrameRate
        {
            get { return m_frameRate; }
            set
            {
                m_frameRate = value;
                foreach (var element in m_videoElements)
                {
                    if (element != null)
                    {
                        element.FrameRate = value;
                    }
                }
            }
        }

        #endregion IVideoElement

        #region IVideoElementComposition

        public void BeginFrame()
        {
            // Called before the frame's SetTrackRect calls; otherwise earlier frames' ids would
            // count.
            m_tracksDrawnThisFrame.Clear();
        }

        /// <summary>
        /// True when every track with media got its rectangle during the frame.
        /// </summary>
        public bool EndFrame()
        {
            for (int i = 0; i < m_videoElements.Length; i++)
            {
                // Only the source's ids are checked; extra ids in the set do not matter.
                if (HasMedia(i) && !m_tracksDrawnThisFrame.Contains(m_source.GetId(i)))
                {
                    return false;
                }
            }
            return true;
        }

        public void SetCompositionRange(long compositionStart, long compositionEnd)
        {
            m_compositionStart = compositionStart;
            m_compositionEnd = compositionEnd;
            // From here on, TrackOffset uses the stored track ranges.
            m_hasCompositionRange = true;
        }

        public void SetCompositionRect(Rect2 renderViewPort, Rect2 renderViewBox, Rect2 compositionRect, Matrix3 currentCumulativeTransform)
        {
            m_compositionRect = compositionRect;
        }

        /// <summary>
        /// Kept by media id (a track's range may come before the source); true when the id is a
        /// track of the source.
        /// </summary>
        public bool SetTrackRange(string mediaId, long trackStart, long trackEnd)
        {
            // A repeated id overwrites its range. The range is kept even when the id is not in the
            // source yet, so a later Source set finds it.
            m_trackRanges[mediaId] = new long[] { trackStart, trackEnd };
            return TrackIndexOf(mediaId) >= 0;
        }

        public bool SetTrackRect(string mediaId, Rect2 trackRect, Rect2 clipRect, Matrix3 currentCumulativeTransform)
        {
            m_trackRects[mediaId] = trackRect;
            // The id is marked drawn even when it is not a track of the source.
            m_tracksDrawnThisFrame.Add(mediaId);
            return TrackIndexOf(mediaId) >= 0;
        }

        #endregion IVideoElementComposition
    }
}
