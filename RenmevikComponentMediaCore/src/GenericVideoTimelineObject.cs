/*
 * Wraps one media descriptor and a platform video element as a timeline object, translating
 * between positions relative to the descriptor's cue-in and absolute element positions. Init
 * attaches the element and resets state. Activate sets the source or seeks, then starts or pauses
 * playback, while Deactivate hides and pauses the element and can disconnect it. A core player
 * polls Update to detect cue-out, recover stuck playback and apply deferred seeks. Because the
 * element loads asynchronously, requests made while loading are parked in pending position, play
 * and pause fields, which OnMediaReady, OnMediaOpened and Update consume later; element events are
 * forwarded, with progress notifications throttled.
 */
using System;
using System.Linq;
using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;
using Renmevik.Common;

namespace Renmevik.Component.MediaCore
{
    public class GenericVideoTimelineObject : TimelineObjectBase, ITimelineObjectAudio, IGenericVideoTimelineObject, IVideoTimelineObject, ITimelineObject, IDisposable, IGenericTimelineObject, Renmevik.Component.Media.IVideoElementFullscreen, Renmevik.Component.Media.IVideoControlEvents, Renmevik.Component.Media.IVideoElementEvents
    {
        /// <summary>
        /// Per-instance sequence number taken from the static g_nextAAID counter in the
        /// constructor. It prefixes every Log and Log2 line and the create and dispose messages, so
        /// the output of several instances can be told apart. The initializer value is overwritten
        /// before any use.
        /// </summary>
        protected int __AAID = -1;
        /// <summary>
        /// Records the descriptor, preview source and platform capabilities and sets start-up state
        /// without touching any element, so Init must come before Activate, which throws without
        /// one. Audio starts silenced twice over (user mute and internal mute, volume 0), so
        /// nothing is heard until IsMute is cleared and Activate lifts the internal mute.
        /// m_isBufferSource depends on what the descriptor resolves a Buffered request to, not on
        /// the previewSource argument.
        /// </summary>
        public GenericVideoTimelineObject(string id, Renmevik.Component.Media.IMediaDescriptor mediaDescriptor, Renmevik.Component.Media.PreviewSource previewSource, IPlatformVideoCapabilities videoCapabilities)
            : base(id)
        {
            __AAID = g_nextAAID++;
            Renmevik.Component.Media.Logger.LogInfo("XXXXXXXXXXXXXXXXXXXXXXXXX Creating GenericVideoTimelineObject " + __AAID.ToString());

            m_platformVideoCapabilities = videoCapabilities;

            m_logger = null;
            m_mediaDescriptor = mediaDescriptor;
            m_previewSource = previewSource;
            
            PreviewSource actualPreviewSource = mediaDescriptor.GetPreviewSource(PreviewSource.Buffered);

            if ( actualPreviewSource == PreviewSource.Buffered )
            {
                m_isBufferSource = true;
            }

            m_progressiveDownloadManager = new ProgressiveDownloadManager();
            m_activationPending = false;

            m_volume = 0;
            m_bMute = true;
            m_bInternalMute = true;

            m_playbackRate = 1.0;

            m_bEndOfStreamReached = false;
        }

        /// <summary>
        /// The events below pass this object as sender and, except MediaFailed and
        /// VideoDurationChanged, the result of CreateVideoEventArgs as argument, so handlers read
        /// state back from the sender rather than from the argument.
        /// </summary>
        public event VideoEventHandler MediaReady;
        public event VideoEventHandler MediaOpened;
        public event VideoExceptionEventHandler MediaFailed;
        public event VideoEventHandler TransportStateChanged;
        public event VideoEventHandler BufferingProgressChanged;
        public event VideoEventHandler DownloadProgressChanged;
        public event VideoEventHandler TimelineChanged;

        public event VideoEventHandler VideoPositionChanged;
        public event VideoEventHandler VideoDurationChanged;

        public event VideoEventHandler InvalidVideoPositionRequested;
        public event VideoEventHandler PendingVideoPositionReached;

        public event VideoEventHandler PlayToVideoPositionReached;

        // called when Update was called and the video position is higher than CueOut
        public event VideoEventHandler SectionCueOutReached;

        // called when Update was called before SectionCueOutReached. If the return value is true, the CueOut handling
        // is overridden: the player will not be paused and SectionCueOutReached will not be fired.
        public event CheckPlayToVideoPositionReachedCallback CheckPlayToVideoPositionReached;

        //================================================================

        // return value:
        // simple conversion of a reference time in 100 ns to a value in seconds
        double ToSec(long refTime)
        {
            double retVal = TimeConversion.ReferenceTimeToSeconds(refTime);
            return retVal;
        }

        // return value:
        // simple conversion of a value in seconds to a reference time in 100 ns
        long ToRefTime(double sec)
        {
            long retVal = TimeConversion.SecondsToReferenceTime(sec);
            return retVal;
        }

        /// <summary>
        /// Builds the argument for the forwarded VideoEventHandler events; as written it returns
        /// null, so every event raised through it carries a null argument.
        /// </summary>
        private Renmevik.Component.Media.VideoEventArgs CreateVideoEventArgs()
        {
            Renmevik.Component.Media.VideoEventArgs videoEventArgs = null;
            return videoEventArgs;
        }

        #region Fields

        /// <summary>
        /// Platform flags read at several points: SupportsAdvancedProgressiveDownload lets seeks
        /// run before the download completes, MustStepAfterPause makes Pause step one frame, and
        /// CueOutReachedOffset and VideoTruncation adjust cue-out detection and reported durations.
        /// </summary>
        private  IPlatformVideoCapabilities m_platformVideoCapabilities;

        /// <summary>
        /// Set once by Init and released by DisposeDerived. Most members dereference it without a
        /// check, so they must only be called between Init and disposal. Whether the element is a
        /// singleton decides when this object subscribes to its events.
        /// </summary>
        protected IVideoElement m_videoElement;
        protected IVisualObject m_visualObject;

        protected Renmevik.Component.Media.ILogger m_logger;

        protected Renmevik.Component.Media.IMediaDescriptor m_mediaDescriptor;

        /// <summary>
        /// The preview source requested by the caller; InitPrivate and SetSource pass it to the
        /// descriptor to pick the media path, and the descriptor's resolution of it decides
        /// m_bStreaming.
        /// </summary>
        Renmevik.Component.Media.PreviewSource m_previewSource
            = Renmevik.Component.Media.PreviewSource.Unknown;

        /// <summary>
        /// m_bStreaming follows the descriptor's resolved preview source and is read only through
        /// IsStreaming, which also requires a usable source. m_isBufferSource makes Update skip
        /// re-seeking to a pending position.
        /// </summary>
        protected bool m_bStreaming;
        protected bool m_isBufferSource;

        protected Renmevik.Component.Media.PlayMode m_playMode = Renmevik.Component.Media.PlayMode.Default;
        public Renmevik.Component.Media.PlayMode PlayMode
        {
            get
            {
                return m_playMode;
            }
            set
            {
                m_playMode = value;
            }
        }

        /// <summary>
        /// Pauses unless a deferred play is waiting; a pending play set by Activate or Play
        /// survives this call.
        /// </summary>
        public void PauseIfNoPendingPlay()
        {
            if (!m_bPendingPlay)
            {
                this.Pause();
            }
        }

        /// <summary>
        /// Opens the media ahead of activation. With no source it sets one at position 0, muted and
        /// with play off, so SetSource leaves a pending pause; m_bPreloading then stays true until
        /// OnMediaOpened pauses the element and clears it, or Activate takes over. With a source
        /// already set it only rewinds to 0. Nothing happens while a load or preload is already
        /// running.
        /// </summary>
        public void PreloadIfRequired()
        {
            if (!m_bLoading && !m_bPreloading)
            {
                if (!IsSourceSet())
                {
                    m_bPreloading = true;
                    Log2("Preload->SetSource", "");
                    SetInternalMute(true);
                    SetSource(false, 0, Renmevik.Component.Media.PositioningMode.Default, Renmevik.Component.Media.VideoPositionRoundingMode.ToNearestField);
                }
                else
                {
                    if (m_videoElement.Position > 0)
                    {
                        m_videoElement.SetPosition(0, Renmevik.Component.Media.PositioningMode.Default);
                    }
                }
            }
        }

        /// <summary>
        /// Makes this object the visible, audible user of its element and brings it to a
        /// cue-in-relative position and play state. Throws when Init has not supplied an element or
        /// the descriptor is missing. Pending position, last set position, aligned field and
        /// end-of-stream markers are cleared first so nothing from an earlier activation is
        /// applied. A singleton element is shared, so its events are subscribed here and dropped in
        /// Deactivate.
        /// </summary>
        public void Activate(long position, bool bPlay, Renmevik.Component.Media.VideoPositionRoundingMode vprm)
        {
            Renmevik.Component.Media.Logger.LogInfo(">> begin of Activate");
            Log2("Activate", "position=" + position.ToString() + " bPlay=" + bPlay.ToString());

            if (!bPlay)
            {
                Log2("XXXXX Activate ", "position=" + position.ToString() + " bPlay=" + bPlay.ToString());
            }

            m_pendingVideoPosition = -1;
            m_lastSetVideoPosition = -1;
            m_alignedFieldPosition = -1;
            m_bEndOfStreamReached = false;
            if (m_mediaDescriptor == null)
            {
                throw new Renmevik.Component.Media.MediaComponentException("VideoControl.Activate(): m_mediaDescriptor == null");
            }

            if (m_videoElement == null)
            {
                throw new Renmevik.Component.Media.MediaComponentException("VideoControl.Activate(): m_videoElement == null");
            }

            m_videoElement.IsVisible = true;

            this.SetInternalMute(false);

            if (m_videoElement.IsSingleton)
            {
                this.RegisterVideoElementEvents();
            }

            // Fresh connection: SetSource starts an asynchronous load and sets m_bLoading, so the
            // following SetVideoPosition cannot seek yet. It parks the position in
            // m_pendingVideoPosition and clears m_bPendingPlay. The branch below then restores the
            // wanted play state, which Update or OnMediaReady act on once the media opens.
            if (!IsSourceSet() && !m_bLoading && !m_bPreloading)
            {
                Log2("Activate->SetSource", String.Format("position={0} bPlay={1}", position, bPlay));
                SetSource( bPlay, position, Renmevik.Component.Media.PositioningMode.Default, vprm);
                Log2("Activate->after SetSource", String.Format("position={0} bPlay={1}", position, bPlay));
                Log2("Activate->SetVideoPosition:", String.Format("position={0}", position));
                SetVideoPosition(position, Renmevik.Component.Media.PositioningMode.Default, vprm);
                Log2("Activate->after SetVideoPosition:", String.Format("position={0}", position));
                // A pending seek is held behind a pause. With AutoPlay the element starts by
                // itself, so a pending position of 0 needs no hold; without AutoPlay any recorded
                // position, including 0, does. Example: AutoPlay on and position 0 leave
                // m_pendingVideoPosition at 0, the first test fails and nothing is held.
                if ( (m_videoElement.AutoPlay && m_pendingVideoPosition > 0)
                    || (!m_videoElement.AutoPlay && m_pendingVideoPosition >= 0) )
                {
                    m_bPendingPause = true;
                    m_bPendingPlay = bPlay;
                    Log2("Activate->AutoPlay handling:", "bPlay=" + bPlay.ToString());
                }
                else if (!m_videoElement.AutoPlay & bPlay && position >= 0)
                {
                    m_bPendingPause = false; // will be ignored before
                    m_bPendingPlay = true;
                    m_pendingVideoPosition = position;
                    m_pendingVideoPositionRounded = RoundVideoPosition(position, vprm);
                    Log2("Activate->new AutoPlay handling:", "bPlay=" + bPlay.ToString());
                }
            }
            else
            {
                // Source already set, or a load or preload under way: earlier deferred flags are
                // discarded, a preload is taken over and the seek is tried directly. If the seek
                // stays pending, a play request is parked in m_bPendingPlay rather than starting
                // the element at the wrong place.
                Log2("Activate", "source is set");

                m_bPendingPause = false;
                m_bPendingPlay = false;

                if (m_bPreloading)
                {
                    m_bPreloading = false;
                }

                SetVideoPosition(position, Renmevik.Component.Media.PositioningMode.Default, vprm);

                if (bPlay)
                {
                    if ( (m_videoElement.AutoPlay && m_pendingVideoPosition > 0)
                        || (!m_videoElement.AutoPlay && m_pendingVideoPosition >= 0) )
                    {
                        m_bPendingPlay = true;
                    }
                    else
                    {
                        m_alignedFieldPosition = -1; // playback must take what it is given
                        m_videoElement.Play();
                    }
                }
                else
                {
                    Pause();
                }
            }

            m_requiresInitialActivation = false;
            IsActive = true;
            Renmevik.Component.Media.Logger.LogInfo(">> end of Activate");
        }

        /// <summary>
        /// Reverses Activate: drops singleton event subscriptions, mutes, hides the element (except
        /// in test mode) and pauses it. With bDisconnect the source is removed and loading,
        /// preloading and download tracking are reset, so the next Activate has to load again.
        /// Without it the media stays connected.
        /// </summary>
        public void Deactivate(bool bDisconnect, bool bSeekToEnd)
        {
            Renmevik.Component.Media.Logger.LogInfo(">> begin of Deactivate");

            Log2("Deactivate", "bDisconnect=" + bDisconnect.ToString());

            if (m_videoElement.IsSingleton)
            {
                this.UnregisterVideoElementEvents();
            }

            this.SetInternalMute(true);

            if (!m_bTestMode)
            {
                m_videoElement.IsVisible = false;
            }

            m_videoElement.Pause();

            // For progressive media on platforms with advanced progressive download, a disconnect
            // with bSeekToEnd first moves the element near the end. Example: a 60 s duration gives
            // a 57 s threshold; at 20 s the element is sent to 59.9 s, while at 58 s it stays put.
            // Nothing moves while the duration is 0 or unknown.
            if ( (!IsStreaming() && this.SupportsAdvancedProgressiveDownload())
                && bDisconnect && bSeekToEnd
               )
            {
                long duration = this.VideoDuration;
                
                if (duration > 0)
                {
                    long epsilon = duration - ToRefTime(3.0);
                    
                    if (m_videoElement.Position < epsilon)
                    {
                        long targetPos = duration - ToRefTime(0.1);
                        m_videoElement.SetPosition(System.Math.Max(0, targetPos), Renmevik.Component.Media.PositioningMode.Default);
                    }
                }
            }

            if (bDisconnect)
            {
                Log2("Deactivate", "disconnect");

                // disconnect
                m_bLoading = false;
                m_bPreloading = false;
                m_bMediaReadyButNotOpenedYet = false;
                
                m_videoElement.Source = null;

                m_progressiveDownloadManager.Reset();
            }

            Log2("Deactivate", "leave");
            Renmevik.Component.Media.Logger.LogInfo(">> end of Deactivate");
            m_bEndOfStreamReached = false;
            IsActive = false;
        }

        /// <summary>
        /// For variable-duration elements, shifts the section by shift and stretches it to end at
        /// the media's current end, returning how far the media now runs past the old section end.
        /// Example: Start 0, End 10 s, CueIn 2 s, VideoDuration 15 s give an old cue-out of 12 s
        /// and a new section of 13 s. End becomes shift + 13 s, and the result is 3 s.
        /// Fixed-duration elements return 0 and are left unchanged.
        /// </summary>
        public long UpdateDuration(long shift)
        {
            long truncation = 0;

            if (m_videoElement != null && m_videoElement.HasVariableDuration)
            {
                long oldSectionDuration = End - Start;

                long oldCueOut = m_mediaDescriptor.CueIn + oldSectionDuration;

                long oldVideoDuration = VideoDuration;
                long newSectionDuration = oldVideoDuration - m_mediaDescriptor.CueIn;

                Start += shift;
                End = Start + newSectionDuration;

                truncation = oldVideoDuration - oldCueOut;
            }

            return truncation;
        }

        public bool HasMedia
        {
            get
            {                
                return !m_mediaDescriptor.IsMedialess;
            }
        }

        public IVideoElement VideoElement
        {
            get
            {
                return m_videoElement;
            }
        }

        /// <summary>
        /// Needs both Init arguments; DisposeDerived clears them together, so this turns false
        /// again after disposal.
        /// </summary>
        public virtual bool IsInitialized
        {
            get
            {
                return m_videoElement != null && m_visualObject != null;
            }
        }

        /// <summary>
        /// False whenever the element does not implement the fullscreen interface.
        /// </summary>
        public bool IsVideoElementFullscreen
        {
            get
            {
                Renmevik.Component.Media.IVideoElementFullscreen fss = m_videoElement as Renmevik.Component.Media.IVideoElementFullscreen;
                return (fss != null && fss.IsVideoElementFullscreen);
            }
        }

        public event Renmevik.Component.Media.VideoElementFullscreenChangedHandler VideoElementFullscreenChanged;

        #endregion

        #region Public Methods

        public Renmevik.Component.Media.IMediaDescriptor MediaDescriptor
        {
            get
            {
                return m_mediaDescriptor;
            }
        }

        /// <summary>
        /// Must be called once, before Activate, with a new element and visual; a second call
        /// throws. The element is hidden and given the stored playback rate, so a rate set before
        /// Init takes effect. InitPrivate then resets the playback state. RequiresInitialActivation
        /// stays true until the first Activate.
        /// </summary>
        public virtual void Init(IVideoElement videoElement, IVisualObject visualObject)
        {
            if (m_videoElement != null || m_visualObject != null)
            {
                throw new Renmevik.Component.Media.MediaComponentException("GenericVideoTimelineObject.Init: m_videoElement != null || m_visualObject != null");
            }

            if (m_videoElement != null)
            {
                throw new Renmevik.Component.Media.MediaComponentException("GenericVideoTimelineObject.Init: Init should only be called once.");
            }
            m_videoElement = videoElement;

            m_visualObject = visualObject;

            m_videoElement.IsVisible = false;

            m_videoElement.PlaybackRate = m_playbackRate;

            InitPrivate();

            m_requiresInitialActivation = true;
        }

        
        #endregion

        /// <summary>
        /// Disposes the element only when Init supplied one. Non-singleton elements had their
        /// events subscribed in InitPrivate and are unsubscribed here; singleton subscriptions are
        /// handled by Deactivate, not here.
        /// </summary>
        protected override void DisposeDerived()
        {
            Renmevik.Component.Media.Logger.LogInfo("XXXXXXXXXXXXXXXXXXXXXXXXX Disposing GenericVideoTimelineObject " + __AAID.ToString());

            if (m_videoElement != null)
            {
                Log2("Dispose", "m_videoElement != null");

                if (!m_videoElement.IsSingleton)
                {
                    this.UnregisterVideoElementEvents();
                }

                m_videoElement.Dispose();
                m_videoElement = null;
                m_visualObject = null;
            }
            else
            {
                Log2("Dispose", "m_videoElement == null");
            }
        }

        /// <summary>
        /// Puts every load, pending-request and progress field back to its start value for a newly
        /// attached element. Only a Stream preview source turns m_bStreaming on; the listed
        /// non-stream sources turn it off. m_oldVideoPosition is set to a negative marker so the
        /// first Update sees a change from any non-negative position. Progress trackers start at -1
        /// so the first reading passes the throttle.
        /// </summary>
        private void InitPrivate()
        {
            if (m_videoElement == null)
            {
                throw new Renmevik.Component.Media.MediaComponentException("GenericVideoTimelineObject.InitPrivate: m_videoElement == null");
            }

            if (m_visualObject == null)
            {
                throw new Renmevik.Component.Media.MediaComponentException("GenericVideoTimelineObject.InitPrivate: m_visualObject == null");
            }

            m_bLoading = false;
            m_bVideoFileExists = false;
            m_bMediaReadyButNotOpenedYet = false;

            m_bPreloading = false;

            m_bPendingPause = false;
            m_bPendingPlay = false;

            m_bEndOfStreamReached = false;

            Renmevik.Component.Media.MediaPathList mediaPath = m_mediaDescriptor.GetMediaPath(m_previewSource);

            Renmevik.Component.Media.PreviewSource actualPreviewSource = m_mediaDescriptor.GetPreviewSource(m_previewSource);
            if (actualPreviewSource == Renmevik.Component.Media.PreviewSource.Stream)
            {                 
                m_bStreaming = true;                
            }
            else if (actualPreviewSource == Renmevik.Component.Media.PreviewSource.LowDefinition)
            {
                m_bStreaming = false;                
            }            
            else if (actualPreviewSource == Renmevik.Component.Media.PreviewSource.HighDefinition)
            {
                m_bStreaming = false;                        
            }       
            else if (actualPreviewSource == Renmevik.Component.Media.PreviewSource.Unknown)
            {
                m_bStreaming = false;
            }

            m_oldVideoPosition = -99999;
            m_currentVideoPosition = 0;
            m_bBufferedOnce = false;
            m_bUseCurrentVideoPosition = false;
            m_alignedFieldPosition = -1;
            m_pendingVideoPosition = -1;
            m_pendingVideoPositionRounded = 0;

            m_lastPlayPauseState = Renmevik.Component.Media.TransportState.Playing;

            m_oldBufferingProgress = -1;
            m_oldDownloadProgress = -1;

            if (!m_videoElement.IsSingleton)
            {
                this.RegisterVideoElementEvents();
            }

            this.SetInternalMute(true);

            this.PlayMode = Renmevik.Component.Media.PlayMode.Default;
        }

        /// <summary>
        /// Subscribes this object to the element's events. Each call adds one more handler per
        /// event, so it must be paired with one UnregisterVideoElementEvents, or every event would
        /// reach this object twice. Position and end-of-stream events exist only on elements
        /// implementing the internal events interface, and fullscreen changes only on those
        /// implementing the fullscreen interface.
        /// </summary>
        private void RegisterVideoElementEvents()
        {
            m_videoElement.MediaReady += this.OnMediaReady;
            m_videoElement.MediaOpened += this.OnMediaOpened;
            m_videoElement.MediaFailed += this.OnMediaFailed;
            m_videoElement.BufferingProgressChanged += this.OnBufferingProgressChanged;
            m_videoElement.DownloadProgressChanged += this.OnDownloadProgressChanged;
            m_videoElement.TransportStateChanged += this.OnTransportStateChanged;

            IInternalVideoElementEvents iinteveeve = m_videoElement as IInternalVideoElementEvents;

            if (iinteveeve != null)
            {
                iinteveeve.VideoPositionChanged += this.VideoElement_VideoPositionChanged;
                iinteveeve.EndOfStreamReached += this.VideoElement_EndOfStreamReached;
            }

            Renmevik.Component.Media.IVideoElementFullscreen iductl = m_videoElement as Renmevik.Component.Media.IVideoElementFullscreen;

            if (iductl != null)
            {
                iductl.VideoElementFullscreenChanged += this.OnVideoElementFullscreenChanged;
            }
        }

        /// <summary>
        /// Mirror of RegisterVideoElementEvents. Removing a handler that was never added has no
        /// effect, so calling this on an unsubscribed element changes nothing.
        /// </summary>
        private void UnregisterVideoElementEvents()
        {
            m_videoElement.MediaReady -= this.OnMediaReady;
            m_videoElement.MediaOpened -= this.OnMediaOpened;
            m_videoElement.MediaFailed -= this.OnMediaFailed;
            m_videoElement.BufferingProgressChanged -= this.OnBufferingProgressChanged;
            m_videoElement.DownloadProgressChanged -= this.OnDownloadProgressChanged;
            m_videoElement.TransportStateChanged -= this.OnTransportStateChanged;

            IInternalVideoElementEvents iinteveeve = m_videoElement as IInternalVideoElementEvents;

            if (iinteveeve != null)
            {
                iinteveeve.VideoPositionChanged -= this.VideoElement_VideoPositionChanged;
                iinteveeve.EndOfStreamReached -= this.VideoElement_EndOfStreamReached;
            }

            Renmevik.Component.Media.IVideoElementFullscreen iductl = m_videoElement as Renmevik.Component.Media.IVideoElementFullscreen;

            if (iductl != null)
            {
                iductl.VideoElementFullscreenChanged -= this.OnVideoElementFullscreenChanged;
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method from builds without the DEBUG
        /// symbol, so it writes to m_logger only in debug builds, prefixed with the instance
        /// number.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void Log(string s)
        {
            if (m_logger != null)
            {
                m_logger.Log(__AAID.ToString() + ":" + s);
            }
        }

        /// <summary>
        /// Returns at once unless the global logger accepts Debug, so the string building below
        /// costs nothing otherwise. With an element attached, each line carries a snapshot of
        /// transport state, element and object positions, pending flags, loading and end-of-stream
        /// state, so the state machine can be followed from the log alone.
        /// </summary>
        public void Log2(string sProc, string sMsg)
        {
            var level = Logger.LoggingLevel;

            if (!Logger.MustLog(LoggingLevel.Debug))
            {
                return;
            }

            string msg;
            if (this.m_videoElement == null)
            {
                msg = __AAID.ToString() + ":" + sProc + " : " + sMsg;
            }
            else
            {
                msg = __AAID.ToString() + ":" + sProc
                        + ":" + this.m_videoElement.TransportState.ToString()
                        + " ve.P=" + String.Format("{0}", this.m_videoElement.Position)
                        + " this=" + String.Format("{0}", this.VideoPosition)
                        + " pend=" + String.Format("{0}", this.m_pendingVideoPosition)
                        + " pendingPlay=" + String.Format("{0}", m_bPendingPlay)
                        + " pendingPause=" + String.Format("{0}", m_bPendingPause)
                        + " loading=" + String.Format("{0}", m_bLoading)
                        + " eos_reached=" + String.Format("{0}", m_bEndOfStreamReached)
                        + " mediaReadyButNotOpenedYet=" + String.Format("{0}", this.m_bMediaReadyButNotOpenedYet)
                        + " : " + sMsg
                        ;
            }

            Logger.Log(msg, LoggingLevel.Debug);

            if (m_logger != null)
            {
                m_logger.Log(msg);
            }
        }

        // *************** playback state machine ***************

        #region Playback State Machine methods

        public TransportState TransportState
        {
            get
            {
                if (m_videoElement != null)
                {
                    TransportState transportState = m_videoElement.TransportState;
                    return transportState;
                }

                return (TransportState)ElementStateUndefined;
            }
        }

        /// <summary>
        /// Position relative to the descriptor's cue-in, chosen by priority. A pending seek comes
        /// first, reported as its rounded target. Next, for streaming, comes the last accepted seek
        /// target until Update has seen the element play. Otherwise it is the element position
        /// minus cue-in. Example: cue-in 2 s and an element at 5 s give 3 s.
        /// </summary>
        public long VideoPosition
        {
            get
            {
                if (m_videoElement != null)
                {
                    if (m_pendingVideoPosition >= 0)
                    {
                        return m_pendingVideoPositionRounded;
                    }

                    if (m_bUseCurrentVideoPosition && IsStreaming())
                    {
                        return m_currentVideoPosition;
                    }

                    long position = m_videoElement.Position;

                    long videoPos = position - m_mediaDescriptor.CueIn;

                    return videoPos;
                }

                return 0;
            }
        }

        /// <summary>
        /// While playing, returns the larger of the live position and the last requested seek
        /// target, so a forward seek is not shown behind its target before the element reports it.
        /// Example: a seek to 10 s while the element still reports 9.96 s yields 10 s. Activate
        /// resets the target to -1, so it cannot win until a seek is made.
        /// </summary>
        public long SmartVideoPosition
        {
            get
            {
                long videoPosition = VideoPosition;
                
                if (TransportState == Renmevik.Component.Media.TransportState.Playing)
                {
                    long smartVideoPosition = System.Math.Max(videoPosition, m_lastSetVideoPosition);

                    return smartVideoPosition; 
                }
                else
                {
                    return videoPosition;
                }
            }
        }

        /// <summary>
        /// Duration of the whole element media, not of the cue-in/cue-out section. When the element
        /// reports long.MinValue, meaning unknown, the section length CueOut − CueIn is returned
        /// instead. Variable-duration elements are held at MIN_DURATION at least, so growing media
        /// never reports less than 0.1 s.
        /// </summary>
        public long VideoDuration
        {
            get
            {
                if (m_videoElement != null)
                {
                    // using VideoCueOut instead of VideoDuration leads to various problems:
                    // progress bar vanishes, play button becomes inactive, ...
                    long videoDuration = m_videoElement.Duration;

                    if (videoDuration == long.MinValue)
                    {
                        videoDuration = m_mediaDescriptor.CueOut - m_mediaDescriptor.CueIn;
                    }
                    else
                    {
                        if (m_videoElement.HasVariableDuration)
                        {
                            if (videoDuration < MIN_DURATION)
                            {
                                videoDuration = MIN_DURATION;
                            }
                        }
                    }

                    return videoDuration;
                }

                return 0;
            }
        }

        public Renmevik.Component.Media.VideoOrientationEnum VideoOrientation
        {
            get
            {
                return m_mediaDescriptor.VideoOrientation;
            }
        }

        // plabackrate 0.0 .. 1.0..  / negative factors not supported 
        double m_playbackRate = 1.0;
        /// <summary>
        /// The value is stored even without an element and pushed to it in Init, so a rate set
        /// early is kept until the element exists.
        /// </summary>
        public double PlaybackRate
        {
            get
            {
                return m_playbackRate;
            }
            set
            {
                m_playbackRate = value;
                
                if (m_videoElement != null)
                {
                    m_videoElement.PlaybackRate = m_playbackRate;
                }
            }
        }

        public bool HasPendingVideoPosition
        {
            get
            {
                return m_pendingVideoPosition >= 0;
            }
        }

        public double BufferingProgress
        {
            get
            {
                if (m_videoElement != null)
                {
                    double bufferingProgress = m_videoElement.BufferingProgress;
                    return bufferingProgress;
                }

                return 0;
            }
        }

        /// <summary>
        /// Clamped to 0..1 so out-of-range readings from the element never reach callers; for
        /// example 1.03 becomes 1 and -0.2 becomes 0.
        /// </summary>
        public double DownloadProgress
        {
            get
            {
                if (m_videoElement != null)
                {
                    double downloadProgress = m_videoElement.DownloadProgress;
                    if (downloadProgress < 0.0)
                    {
                        downloadProgress = 0;
                    }
                    else if (downloadProgress > 1.0)
                    {
                        downloadProgress = 1;
                    }
                    return downloadProgress;
                }

                return 0;
            }
        }

        public Renmevik.Component.Media.IProgressiveDownloadManager ProgressiveDownloadManager
        {
            get
            {
                return m_progressiveDownloadManager;
            }
        }

        #endregion

        #region Transport methods

        /// <summary>
        /// Starts the element unconditionally, bypassing the pending-position and initial-play
        /// logic in Play. The pending pause is cleared only on platforms with advanced progressive
        /// download; elsewhere a deferred pause can still be applied later by SetVideoPosition or
        /// Update.
        /// </summary>
        public void ForcePlay()
        {
            if (m_videoElement != null)
            {
                m_videoElement.Play();
            }

            if (SupportsAdvancedProgressiveDownload())
            {
                m_bPendingPause = false;
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances: once any instance has taken the initial-play
        /// branch in Play, later Play calls on every instance go through the pending-position or
        /// direct branches.
        /// </summary>
        static bool m_initialPlayCalled = false;

        /// <summary>
        /// Three cases. The first play after MediaReady but before MediaOpened starts the element
        /// and drops any deferred pause. A pending seek turns the request into m_bPendingPlay, so
        /// playback starts only after Update applies the seek. Otherwise the element plays at once.
        /// </summary>
        public void Play()
        {
            if (m_videoElement != null)
            {
                m_alignedFieldPosition = -1; // playback must take what it is given

                if (IsMediaReadyButNotOpenedYet && !m_initialPlayCalled)
                {
                    Log2("Play", "INITIAL PLAY");

                    m_videoElement.Play();
                    m_bPendingPause = false;

                    m_initialPlayCalled = true;
                }
                else if (HasPendingVideoPosition)
                {
                    m_bPendingPlay = true;
                }
                else
                {
                    m_videoElement.Play();
                }

                if (SupportsAdvancedProgressiveDownload())
                {
                    m_bPendingPause = false;
                }
            }
        }

        /// <summary>
        /// While a load or preload is running, the request is parked in m_bPendingPause for
        /// SetVideoPosition or Update to carry out. Otherwise the element pauses. If it had been
        /// playing and the platform requires it, it then steps one frame forward (two fields). The
        /// transport state is read before pausing so that test sees the earlier state.
        /// </summary>
        public void Pause()
        {
            if (m_videoElement != null)
            {
                if (m_bLoading || m_bPreloading)
                {
                    m_bPendingPause = true;
                }
                else
                {
                    Renmevik.Component.Media.TransportState state = TransportState;
                    m_videoElement.Pause();

                    if ((m_platformVideoCapabilities.MustStepAfterPause) && (state == Renmevik.Component.Media.TransportState.Playing))
                    {                        
                        StepFrames(1, Renmevik.Component.Media.PositioningMode.Default);
                    }
                }

                Log2("Paused", "m_videoElement.Position=" + m_videoElement.Position.ToString());
            }
        }

        /// <summary>
        /// Anything other than Playing, including buffering or undefined states, leads to Play.
        /// </summary>
        public void TogglePlayPause()
        {
            if (TransportState == Renmevik.Component.Media.TransportState.Playing)
            {
                Pause();
            }
            else
            {
                Play();
            }
        }

        /// <summary>
        /// Pauses and seeks to playRangeStart when it lies within the section length End − Start,
        /// otherwise to 0, with field rounding. Example: with Start 10 s and End 30 s,
        /// playRangeStart 5 s seeks to 5 s, while 25 s or -1 seeks to 0.
        /// </summary>
        public void Stop(long playRangeStart)
        {
            if (m_videoElement != null)
            {
                m_videoElement.Pause();
                long videoPosition = 0;
                long playRangeDuration = End - Start;
                if (playRangeStart >= 0 && playRangeStart < playRangeDuration)
                {
                    videoPosition = playRangeStart;
                }
                SetVideoPosition(videoPosition, 
                    Renmevik.Component.Media.PositioningMode.Default,
                    Renmevik.Component.Media.VideoPositionRoundingMode.ToField);
            }
        }

        #endregion

        /// <summary>
        /// These pass-throughs dereference the element directly, so they must not be used before
        /// Init or after disposal.
        /// </summary>
        internal bool SupportsNativeStepping
        {
            get
            {
                return m_videoElement.SupportsNativeStepping;
            }
        }

        internal bool SupportsPreloading
        {
            get
            {
                return m_videoElement.SupportsPreloading;
            }
        }

        internal bool IsVideoElementSingleton
        {
            get { return m_videoElement.IsSingleton; }
        }

        internal int MaxConnectedCount
        {
            get { return m_videoElement.MaxConnectedCount; }
        }

        internal int MaxIncompleteCount
        {
            get { return m_videoElement.MaxIncompleteCount; }
        }

        /// <summary>
        /// Streaming media is never reported complete; for progressive media the download manager
        /// decides, based on the progress OnDownloadProgressChanged has fed it.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                if (IsStreaming())
                {
                    return false;
                }
                return m_progressiveDownloadManager.IsComplete();
            }
        }

        /// <summary>
        /// Connected means the element holds a source. SetSource sets one; this class clears it in
        /// a disconnecting Deactivate and in OnMediaFailed when the failure asks for a reset.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return IsSourceSet();
            }
        }

        /// <summary>
        /// True between the element's MediaReady and MediaOpened events, while the transport state
        /// cannot be queried yet. The setter ignores repeated values and raises
        /// TransportStateChanged on a real change. SetSource and Deactivate write the backing field
        /// directly, so those resets raise no event.
        /// </summary>
        public bool IsMediaReadyButNotOpenedYet
        {
            get
            {
                return m_bMediaReadyButNotOpenedYet;
            }

            private set
            {
                if (m_bMediaReadyButNotOpenedYet == value)
                {
                    return;
                }

                Log2("******************************** IsMediaReadyButNotOpenedYet.set", "IsMediaReadyButNotOpenedYet setting to " + value.ToString());

                m_bMediaReadyButNotOpenedYet = value;

                if (TransportStateChanged != null)
                {
                    TransportStateChanged(this, CreateVideoEventArgs());
                }
            }
        }

        #region Sound volume

        double m_volume;
        /// <summary>
        /// Write-only; UpdateVolume recomputes the effective element volume from this value and
        /// both mute flags.
        /// </summary>
        public double Volume
        {
            set 
            {
                m_volume = value;
                UpdateVolume();
            }
        }

        private bool m_bMute;
        public bool IsMute
        {
            set 
            {
                m_bMute = value;
                UpdateVolume();
            }
        }

        private bool m_bInternalMute;
        /// <summary>
        /// Internal mute follows the activation cycle: InitPrivate, PreloadIfRequired and
        /// Deactivate turn it on, and Activate turns it off. It is kept apart from IsMute so
        /// activation does not clear the user's mute.
        /// </summary>
        private void SetInternalMute(bool bInternalMute)
        {
            m_bInternalMute = bInternalMute;
            UpdateVolume();
        }

        /// <summary>
        /// Either mute flag forces 0; otherwise the stored volume applies. Without an element
        /// nothing is applied. InitPrivate calls this through SetInternalMute once the element
        /// exists, so earlier settings still take effect.
        /// </summary>
        private void UpdateVolume()
        {
            if (m_videoElement != null)
            {
                m_videoElement.Volume = (m_bMute || m_bInternalMute) ? 0 : m_volume;
            }
        }

        #endregion

        #region Special private methods track handling
      
        /// <summary>
        /// A source counts as set as soon as the element holds a media path list, even while it is
        /// still loading.
        /// </summary>
        protected bool IsSourceSet()
        {
            if (m_videoElement != null)
            {
                Renmevik.Component.Media.MediaPathList mediaPath = m_videoElement.Source;
                return (mediaPath != null);
            }

            return false;
        }

        /// <summary>
        /// Starts loading the descriptor's media path for the requested preview source. Throws
        /// without an element or descriptor, or when a source is already set, so callers check
        /// IsSourceSet first. m_bPendingPause becomes !bPlay, and m_bLoading stays true until
        /// OnMediaOpened, so SetVideoPosition and Update defer their work meanwhile. Elements
        /// implementing IVideoElement2 get the start position (cue-in plus relative, rounded) with
        /// the source; others get only the path list.
        /// </summary>
        protected void SetSource(bool bPlay, long videoPositionRelativeToStart, Renmevik.Component.Media.PositioningMode positioningMode, Renmevik.Component.Media.VideoPositionRoundingMode vprm)
        {
            lock (this)
            {
                if (m_videoElement == null || m_mediaDescriptor == null)
                {
                    throw new Renmevik.Component.Media.MediaComponentException("VideoControl.SetSource(): m_videoElement == null || m_mediaDescriptor == null");
                }

                if (IsSourceSet())
                {
                    throw new Renmevik.Component.Media.MediaComponentException("VideoControl.SetSource(): source already set");
                }

                Renmevik.Component.Media.MediaPathList mediaPathList = m_mediaDescriptor.GetMediaPath(m_previewSource);

                m_oldBufferingProgress = -1;
                m_oldDownloadProgress = -1;

                m_bPendingPause = !bPlay;

                m_blockedStateCounter = 0;

                m_oldVideoPosition = -99999;

                m_bLoading = true;
                m_bMediaReadyButNotOpenedYet = false;

                Log2("SetSource", "before m_videoElement.FrameRate = " + m_mediaDescriptor.FrameRate.AverageTimePerFrame.ToString());
                m_videoElement.FrameRate = m_mediaDescriptor.FrameRate;

                IVideoElement2 ve2 = m_videoElement as IVideoElement2;
                if (ve2 != null)
                {
                    long videoPosition = m_mediaDescriptor.CueIn + videoPositionRelativeToStart;
                    videoPosition = RoundVideoPosition(videoPosition, vprm);

                    Log2("SetSource", String.Format("before m_videoElement.SetSource({0}, pos={1})", mediaPathList, videoPosition));
                    ve2.SetSource(mediaPathList, videoPosition, positioningMode);

                    Log2("SetSource", String.Format("after m_videoElement.SetSource({0}, pos={1})", mediaPathList, videoPosition));
                }
                else
                {
                    Log2("SetSource", "before m_videoElement.Source = " + mediaPathList);
                    m_videoElement.Source = mediaPathList;
                    
                    Log2("SetSource", "after m_videoElement.Source = " + mediaPathList);
                }

                // reset VideoPosition to 0 if a new trim has been set
                if (m_mediaDescriptor.CueIn > 0)
                {
                    // Because m_bLoading is already true, this call only records 0 as the pending
                    // position and clears m_bPendingPlay; a later SetVideoPosition during loading,
                    // as in Activate, replaces it.
                    this.SetVideoPosition(0, Renmevik.Component.Media.PositioningMode.Default, Renmevik.Component.Media.VideoPositionRoundingMode.ToNearestField);
                }
            }
        }

        /// <summary>
        /// Decides whether a seek can be done now. Streaming media, platforms with advanced
        /// progressive download and fully downloaded media always can. Otherwise the absolute
        /// target must not pass the downloaded part minus twice the buffering time. Example:
        /// progress 0.5 of 100 s gives 50 s, and a 5 s buffering time leaves 40 s. With cue-in 2 s,
        /// a 39 s target (41 s absolute) is refused and 37 s is allowed.
        /// </summary>
        protected bool CanSetVideoPosition(long videoPosition)
        {
            if (IsStreaming())
            {
                return true;
            }
            else
            {
                if (SupportsAdvancedProgressiveDownload())
                {
                    return true;
                }

                double downloadProgress = m_videoElement.DownloadProgress;
                if (downloadProgress == 1.0)
                {
                    return true;
                }

                // DownloadProgress times VideoDuration
                long downloadProgressTime = (long)(downloadProgress * VideoDuration);
                long epsillon = downloadProgressTime - 2 * m_videoElement.BufferingTime; // delayVOD

                if (epsillon < 0)
                {
                    epsillon = 0;
                }
                
                long playerPosition = m_mediaDescriptor.CueIn + videoPosition;

                if (playerPosition > epsillon)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Ready means the element reports Playing, Paused or the ElementStateUnknown value; Update
        /// applies pending seeks only in these states. The variant below also accepts Shuttling and
        /// is the one SetVideoPosition checks for progressive media.
        /// </summary>
        protected bool IsMediaStateReady()
        {            
            Renmevik.Component.Media.TransportState state = m_videoElement.TransportState;
            return (state == Renmevik.Component.Media.TransportState.Playing || state == Renmevik.Component.Media.TransportState.Paused ||
                (int)state == ElementStateUnknown);
        }

        protected bool IsMediaStateReadyOrShuttling()
        {
            Renmevik.Component.Media.TransportState state = m_videoElement.TransportState;
            return (state == Renmevik.Component.Media.TransportState.Playing || state == Renmevik.Component.Media.TransportState.Paused ||
                state == Renmevik.Component.Media.TransportState.Shuttling || (int)state == ElementStateUnknown);
        }

        /// <summary>
        /// The rounding mode is first adjusted for the descriptor's frame rate by the core player
        /// helper, then the position is rounded at that frame rate. It rounds whatever position it
        /// is given, absolute or cue-in-relative.
        /// </summary>
        public long RoundVideoPosition(long videoPosition, Renmevik.Component.Media.VideoPositionRoundingMode vprm)
        {
            Renmevik.Component.Media.VideoPositionRoundingMode fixedVprm =
                GenericCorePlayerBase.GetFixedVideoPositionRoundMode(vprm, m_mediaDescriptor.FrameRate);

            long newVideoPosition = Renmevik.Component.Media.VideoPositionHelper.RoundVideoPosition(videoPosition, m_mediaDescriptor.FrameRate, fixedVprm);
            return newVideoPosition;
        }

        /// <summary>
        /// Uses the same mode adjustment as RoundVideoPosition so a position and its field index
        /// agree.
        /// </summary>
        public long GetFieldIndex(long videoPosition, Renmevik.Component.Media.VideoPositionRoundingMode vprm)
        {
            Renmevik.Component.Media.VideoPositionRoundingMode fixedVprm =
                GenericCorePlayerBase.GetFixedVideoPositionRoundMode(vprm, m_mediaDescriptor.FrameRate);

            long fieldIndex = Renmevik.Component.Media.VideoPositionHelperBase.GetFieldIndex(videoPosition, m_mediaDescriptor.FrameRate, fixedVprm);
            return fieldIndex;
        }

        /// <summary>
        /// Seeks to a cue-in-relative position, clamping negative requests to 0. Returns false when
        /// the element has no source or the seek cannot be done yet; the target then stays pending,
        /// a playing element is paused and InvalidVideoPositionRequested fires. During loading the
        /// target is only recorded and true is returned. Otherwise a target inside [CueIn, CueOut)
        /// is applied after any deferred pause. The lock is reentrant, so nested calls from
        /// SetSource and Update on the same thread proceed.
        /// </summary>
        public bool SetVideoPosition(long videoPositionRelativeToMediaCueIn, Renmevik.Component.Media.PositioningMode positioningMode, Renmevik.Component.Media.VideoPositionRoundingMode vprm)
        {
            lock (this)
            {
                Log2("SetVideoPosition_90:", String.Format("requested: {0}", videoPositionRelativeToMediaCueIn));

                if (m_videoElement == null)
                {
                    throw new Renmevik.Component.Media.MediaComponentException("SetVideoPosition(): videoElement not connected");
                }

                if (m_mediaDescriptor == null)
                {
                    throw new Renmevik.Component.Media.MediaComponentException("SetVideoPosition(): m_mediaDescriptor == null");
                }

                Renmevik.Component.Media.MediaPathList mediaPath = m_videoElement.Source;
                if (mediaPath == null)
                {
                    Log2("SetVideoPosition_91:", "source == null");
                    return false;
                }

                Log2("SetVideoPosition_93:", String.Format("absoluteUri: {0}", mediaPath.ToString()));
                Log2("SetVideoPosition_93:", String.Format("videoPositionRelativeToStart: {0}", videoPositionRelativeToMediaCueIn));

                if (videoPositionRelativeToMediaCueIn < 0)
                {
                    videoPositionRelativeToMediaCueIn = 0;
                }

                // Conversion to element time. Example: cue-in 2 s and a request of 3 s give 5 s
                // absolute before rounding, while m_lastSetVideoPosition keeps the rounded
                // relative 3 s for SmartVideoPosition.
                long positionPlayer = m_mediaDescriptor.CueIn + videoPositionRelativeToMediaCueIn;
                Log2("SetVideoPosition_0:", String.Format("requested: videoPosition={0} cueIn={1} mediaPosition={2}",
                    videoPositionRelativeToMediaCueIn, m_mediaDescriptor.CueIn, positionPlayer));

                positionPlayer = RoundVideoPosition(positionPlayer, vprm);
                m_lastSetVideoPosition = RoundVideoPosition(videoPositionRelativeToMediaCueIn, vprm);

                Log2("SetVideoPosition_94:", String.Format("mediaPosition rounded: {0}", positionPlayer));
                
                if (!m_bLoading)
                {
                    Log2("SetVideoPosition_1:", String.Format("{0}", videoPositionRelativeToMediaCueIn));

                    // Progressive media also needs the element in a ready or shuttling state;
                    // streaming media only needs CanSetVideoPosition, which is always true for it.
                    if (!CanSetVideoPosition(videoPositionRelativeToMediaCueIn)
                        || ( !IsStreaming() && !IsMediaStateReadyOrShuttling()))
                    {
                        Log2("SetVideoPosition_2:", String.Format("{0}", videoPositionRelativeToMediaCueIn));
                        m_pendingVideoPosition = videoPositionRelativeToMediaCueIn;
                        m_pendingVideoPositionRounded = RoundVideoPosition(videoPositionRelativeToMediaCueIn, vprm);

                        if (TransportState == Renmevik.Component.Media.TransportState.Playing)
                        {
                            m_videoElement.Pause();
                        }

                        if (InvalidVideoPositionRequested != null)
                        {
                            InvalidVideoPositionRequested(this,
                                CreateVideoEventArgs());
                        }

                        return false;
                    }
                }

                // From here the seek counts as accepted: streaming reads of VideoPosition return
                // this target until Update has seen the element play, and that observation starts
                // over.
                m_currentVideoPosition = RoundVideoPosition(videoPositionRelativeToMediaCueIn, vprm);
                m_bUseCurrentVideoPosition = true;
                m_bBufferedOnce = false;

                // While loading, nothing is sent to the element; Update applies the stored target
                // once m_bLoading is cleared. Any earlier pending play is dropped, so callers that
                // want playback set it again afterwards, as Activate does.
                if (m_bLoading)
                {
                    Log2("SetVideoPosition_6:", String.Format("{0}", videoPositionRelativeToMediaCueIn));
                    m_pendingVideoPosition = videoPositionRelativeToMediaCueIn;
                    m_pendingVideoPositionRounded = RoundVideoPosition(videoPositionRelativeToMediaCueIn, vprm);

                    m_bPendingPlay = false;

                    if (!IsStreaming())
                    {
                        if (InvalidVideoPositionRequested != null)
                        {
                            long pendingVideoPositionRounded = RoundVideoPosition(videoPositionRelativeToMediaCueIn, Renmevik.Component.Media.VideoPositionRoundingMode.ToNearestField);
                            // A pending seek back to the cue-in itself is not reported as invalid.
                            // The value is cue-in-relative, so the cue-in itself is 0.
                            if (pendingVideoPositionRounded != 0)
                            {
                                InvalidVideoPositionRequested(this,
                                    CreateVideoEventArgs());
                            }
                        }
                    }

                    return true;
                }

                long videoDuration = this.VideoDuration;

                Log2("SetVideoPosition_4:", String.Format("pos={0} / mediaPos={1} / cueIn={2} / cueOut={3} / duration={4}",
                    videoPositionRelativeToMediaCueIn, positionPlayer,
                    m_mediaDescriptor.CueIn, m_mediaDescriptor.CueOut, videoDuration));

                // The range check uses the rounded absolute position, so a request at or beyond
                // the section length never reaches the element and the call still returns true.
                // Example: cue-in 2 s and cue-out 12 s turn a relative 10 s into 12 s, and no seek
                // happens.
                if (positionPlayer >= m_mediaDescriptor.CueIn && positionPlayer < m_mediaDescriptor.CueOut)
                {
                    long oldPosition = m_videoElement.Position;

                    if (m_bPendingPause)
                    {
                        Log2("SetVideoPosition_5", ":PendingPause");
                        m_bPendingPause = false;
                        Pause();
                    }

                    bool bSetPosition = true;

                    // The element's positioning correction is added to every target except
                    // position 0, whether absolute or cue-in-relative.
                    if (positionPlayer != 0 && videoPositionRelativeToMediaCueIn != 0)
                    {
                        positionPlayer += m_videoElement.CorrectionForPositioning;
                    }

                    if (bSetPosition)
                    {
                        Log2("SetVideoPosition_10:", "m_videoElement.Position=" + m_videoElement.Position.ToString());
                        Log2("SetVideoPosition_10:", "m_videoElement.SetPosition "+ positionPlayer);
                        m_videoElement.SetPosition(positionPlayer, positioningMode);
                    }

                    // A seek that succeeds after being pending closes the pending state and
                    // notifies listeners waiting on the deferred target.
                    if (m_pendingVideoPosition >= 0)
                    {
                        m_pendingVideoPosition = -1;
                        if (PendingVideoPositionReached != null)
                        {
                            PendingVideoPositionReached(this, CreateVideoEventArgs());
                        }
                    }

                    // Position and buffering notifications fire only when the element position
                    // actually changes.
                    if (oldPosition != positionPlayer)
                    {
                        if (VideoPositionChanged != null)
                        {
                            VideoPositionChanged(this, CreateVideoEventArgs());
                        }

                        if (BufferingProgressChanged != null)
                        {
                            BufferingProgressChanged(this, CreateVideoEventArgs());
                        }
                    }
                }
            }

            return true;
        }

        protected bool SupportsAdvancedProgressiveDownload()
        {
            return m_platformVideoCapabilities.SupportsAdvancedProgressiveDownload;
        }

        // needed for Seek: we need to handle invalid positions differently for streaming than for progressive

        protected bool IsStreaming()
        {
            // Streaming is reported only when the element holds a non-medialess source with a
            // non-empty first path and the descriptor resolved to a stream; with no element or no
            // source, seeks take the progressive rules.
            if (m_videoElement == null)
            {
                return false;
            }

            if (m_videoElement.Source == null || m_videoElement.Source.IsMedialess) 
            {
                return false;
            }

            string path = m_videoElement.Source.GetPath(0);
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            return m_bStreaming;
        }

        #endregion

        #region ElementBase<VideoTrackState> Members

        /// <summary>
        /// m_oldVideoPosition is the position seen by the last Update, for change detection.
        /// m_lastSetVideoPosition is the rounded cue-in-relative target of the last seek, used by
        /// SmartVideoPosition. m_blockedStateCounter counts consecutive Update passes that found
        /// the element playing with zero buffering.
        /// </summary>
        protected long m_oldVideoPosition;
        private long m_lastSetVideoPosition;
        protected int m_blockedStateCounter;
        /// <summary>
        /// m_bUseCurrentVideoPosition and m_currentVideoPosition make streaming VideoPosition
        /// report the last seek target until m_bBufferedOnce shows Update has seen playback.
        /// m_currentVideoPosition is also the position a retry in OnMediaFailed resumes from.
        /// </summary>
        protected bool m_bUseCurrentVideoPosition;
        protected bool m_bBufferedOnce;

        protected long m_currentVideoPosition;

        protected long m_alignedFieldPosition;
        
        protected ProgressiveDownloadManager m_progressiveDownloadManager;

        protected bool m_bVideoFileExists;

        #endregion

        #region ElementBase<VideoTrackState> Members

        /// <summary>
        /// m_bLoading runs from SetSource until OnMediaOpened or a disconnecting Deactivate; while
        /// it is set, Update does nothing and seeks are only recorded.
        /// </summary>
        protected bool m_bLoading;

        /// <summary>
        /// A pending position of -1 means none; any value of 0 or more is a cue-in-relative target
        /// waiting for the element, and its rounded form is what VideoPosition reports meanwhile.
        /// </summary>
        protected long m_pendingVideoPosition;
        protected long m_pendingVideoPositionRounded;

        /// <summary>
        /// Deferred transport requests. A pause is carried out by SetVideoPosition or Update once
        /// loading ends. A play is carried out by Update after the pending seek, or by OnMediaReady
        /// through Play.
        /// </summary>
        protected bool m_bPendingPause;
        protected bool m_bPendingPlay;

        // indicates when MediaReady has been called, but media has not been opened yet...
        // then we cannot query the transport state yet, since the media file
        // is not ready yet!

        protected bool m_bMediaReadyButNotOpenedYet;

        #endregion

        #region ElementBase Members

        protected bool m_activationPending;

        /// <summary>
        /// True from Init until the first call to Activate(long, bool, VideoPositionRoundingMode).
        /// </summary>
        public override bool RequiresInitialActivation
        {
            get { return m_requiresInitialActivation; }
        }
        private bool m_requiresInitialActivation;

        /// <summary>
        /// Example: Start 20 s and VideoPosition 3 s give 23 s; during a pending seek the pending
        /// target is used through VideoPosition.
        /// </summary>
        public override long TimelinePosition
        {
            get
            {
                long position = VideoPosition;
                long pos = this.Start + position;

                return pos;
            }
        }

        /// <summary>
        /// Activation for this object goes through Activate(long, bool, VideoPositionRoundingMode)
        /// and Deactivate(bool, bool); the parameterless base overrides throw.
        /// </summary>
        public override void Activate()
        {
            throw new NotImplementedException("GenericCorePlayer.Activate() should never be called");
        }

        public override void Deactivate()
        {
            throw new NotImplementedException("GenericCorePlayer.Deactivate() should never be called");
        }

        #endregion

        #region Player interface

        /// <summary>
        /// Last transport state logged by OnTransportStateChanged, so repeated events for the same
        /// state are logged once.
        /// </summary>
        TransportState m_lastState;

        /// <summary>
        /// Polled by the core player to drive the state machine; returns at once while loading,
        /// preloading or uninitialised. In order it stops at section cue-out or end of stream and
        /// recovers playback stuck at zero buffering. It then reports the settled play/pause state
        /// to the player and raises position changes. Next it applies a pending seek and play once
        /// the element is ready. Last it updates variable durations and re-checks buffering
        /// progress, all under the lock shared with SetSource and SetVideoPosition.
        /// </summary>
        public void Update(ICorePlayerInternal corePlayerInternal)
        {
            lock (this)
            {
                if (m_bLoading)
                {
                    return;
                }

                if (m_bPreloading)
                {
                    return;
                }

                if (m_mediaDescriptor == null)
                {
                    return;
                }

                if (m_videoElement == null)
                {
                    return;
                }

                TransportState transportState = this.TransportState;
                // End of stream is checked even when the element no longer reports Playing,
                // because it arrives as a separate flag from the element's internal events.
                if (
                    transportState == Renmevik.Component.Media.TransportState.Playing
                    ||
                    m_bEndOfStreamReached
                   )
                {
                    long videoPosition = VideoPosition;

                    // PlayToVideoPosition or AudioSectionEnd:
                    // CheckPlayToVideoPositionReached adds an extra condition that overrides section cue out when it returns true
                    bool bOverridesCueOut = false;
                    if (CheckPlayToVideoPositionReached != null)
                    {
                        bOverridesCueOut = CheckPlayToVideoPositionReached(this, videoPosition);
                    }

                    if (!bOverridesCueOut)
                    {
                        // Example: cue-out 12 s with a 0.2 s platform offset stops playback once
                        // VideoPosition reaches 11.8 s. Variable-duration media, whose cue-out
                        // UpdateMediaDurationAndNotify keeps adjusting, is stopped here only by
                        // end of stream.
                        long cueOutForPlaying = m_mediaDescriptor.CueOut - m_platformVideoCapabilities.CueOutReachedOffset;

                        if (
                            (!m_videoElement.HasVariableDuration && videoPosition >= cueOutForPlaying)
                            ||
                            m_bEndOfStreamReached
                             )
                        {
                            Log2("Update:", String.Format(">>>>>>>>>>>>> COR before Pause() position={0} cueOutForPlaying={1}", videoPosition, cueOutForPlaying));
                            this.Pause();
                            // The player is told Playing as the last play/pause state even though
                            // the element has just been paused.
                            corePlayerInternal.SetLastPlayPauseState(Renmevik.Component.Media.TransportState.Playing);
                            Log2("Update:", String.Format(">>>>>>>>>>>>> COR after Pause() position={0} cueOutForPlaying={1}", videoPosition, cueOutForPlaying));

                            m_bEndOfStreamReached = false;

                            if (SectionCueOutReached != null)
                            {
                                Log2("Update:", String.Format(">>>>>>>>>>>>> COR before notifying SectionCueOutReached position={0} cueOutForPlaying={1}", videoPosition, cueOutForPlaying));

                                SectionCueOutReached(this, CreateVideoEventArgs());

                                Log2("Update:", String.Format(">>>>>>>>>>>>> COR after notifying SectionCueOutReached position={0} cueOutForPlaying={1}", videoPosition, cueOutForPlaying));
                                // The handler may deactivate or dispose this object, so Update
                                // stops here rather than touch a released or inactive element.
                                if (!IsActive)
                                {
                                    return;
                                }

                                if (m_disposed || m_videoElement == null)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                long newVideoPosition = this.VideoPosition;
                TransportState newState = m_videoElement.TransportState;
                double newBufferingProgress = m_videoElement.BufferingProgress;


                // Recovery for progressive playback that reports Playing with zero buffering.
                // After 51 consecutive such passes, the element is played again if the player last
                // wanted playback; otherwise it is paused and re-seeked to its current position.
                // Any other reading resets the count.
                if (!IsStreaming() && newState == Renmevik.Component.Media.TransportState.Playing && newBufferingProgress == 0)
                {
                    m_blockedStateCounter++;

                    if (m_blockedStateCounter > 50) // 5 s; initial run of 034 fails to open if Pause will be called at time before init ends
                    {
                        Log2("TimerCallback2", "DeBlocking: m_bLoading=" + m_bLoading.ToString());
                        if (corePlayerInternal != null
                            && corePlayerInternal.LastPlayPauseState == Renmevik.Component.Media.TransportState.Playing)
                        {
                            this.Play();
                        }
                        else
                        {
                            Pause();
                            SetVideoPosition(newVideoPosition, Renmevik.Component.Media.PositioningMode.Default, Renmevik.Component.Media.VideoPositionRoundingMode.ToNearestField);
                        }

                        m_blockedStateCounter = 0;
                    }
                }
                else
                {
                    m_blockedStateCounter = 0;
                }

                // m_bBufferedOnce records that playback has been seen since the last seek; the
                // block below then ends the streaming override of VideoPosition.
                if (newState == Renmevik.Component.Media.TransportState.Playing && !m_bBufferedOnce)
                {
                    m_bBufferedOnce = true;
                }

                if (transportState == Renmevik.Component.Media.TransportState.Playing
                    || transportState == Renmevik.Component.Media.TransportState.Paused)
                {
                    // The play/pause state is reported only while no seek is pending; a playing
                    // element with a pause still due is already reported as Paused.
                    if (!HasPendingVideoPosition)
                    {
                        Renmevik.Component.Media.TransportState lastPlayPauseState = transportState;

                        // why-> when we start playback we can already set the state to Pause...
                        if (transportState == Renmevik.Component.Media.TransportState.Playing
                            && m_bPendingPause
                           )
                        {
                            lastPlayPauseState = Renmevik.Component.Media.TransportState.Paused;
                        }
                        m_lastPlayPauseState = lastPlayPauseState;

                        if (corePlayerInternal != null)
                        {
                            corePlayerInternal.SetLastPlayPauseState(lastPlayPauseState);
                        }
                    }

                    if (m_bBufferedOnce)
                    {
                        m_bUseCurrentVideoPosition = false;
                        m_bBufferedOnce = false;
                    }
                }

                if (newVideoPosition != m_oldVideoPosition && VideoPositionChanged != null && !m_bLoading)
                {
                    VideoPositionChanged(this, CreateVideoEventArgs());
                }

                m_oldVideoPosition = newVideoPosition;

                // Runs when loading has finished, a target is pending and the element reports a
                // ready state. For streaming media the target also waits while
                // m_bUseCurrentVideoPosition is still set.
                if (!m_bLoading && m_pendingVideoPosition >= 0 && IsMediaStateReady())
                {
                    TransportState newTransportState = m_videoElement.TransportState;

                    bool bPendingPause = m_bPendingPause;

                    Log2("TimerCallback_2", 
                        String.Format(":state={0} m_bPendingPause={1}",
                        newTransportState, bPendingPause));

                    bool bCanSetVideoPosition = (CanSetVideoPosition(m_pendingVideoPosition)
                        && (!IsStreaming() || !m_bUseCurrentVideoPosition));

                    if (m_bPendingPause)
                    {
                        if (bCanSetVideoPosition && m_bPendingPlay)
                        {
                            // we have double m_bPendingPause/m_bPendingPlay situation:
                            // if we pause here ( because we are in buffering condition
                            // when the first play is called) then we have to wait for media to get ready twice
                            Log2("TimerCallback_3", ":Ignoring PendingPause, because of upcoming pendingPlay");
                            m_bPendingPause = false; // ignore pendingPause in this situation
                        }
                        else
                        {
                            Log2("TimerCallback_3", ":PendingPause");
                            m_bPendingPause = false;
                            Pause();
                            transportState = Renmevik.Component.Media.TransportState.Paused;
                        }
                    }

                    if (bCanSetVideoPosition)
                    {
                        Log2("TimerCallback_4", ":PendingVideoPos");

                        bool bPendingPlay = m_bPendingPlay;

                        // A target of 0 is re-sent only when the element is paused; buffer sources
                        // never get the seek here.
                        if ( m_pendingVideoPosition > 0 || transportState == Renmevik.Component.Media.TransportState.Paused)
                        {
                            // always call, otherwise we don't get the correct position field for pendingPlay ...
                            if (!m_isBufferSource)
                            {
                                SetVideoPosition(m_pendingVideoPosition, Renmevik.Component.Media.PositioningMode.Default, Renmevik.Component.Media.VideoPositionRoundingMode.ToBuffered);
                            }
                        }

                        if (transportState == Renmevik.Component.Media.TransportState.Playing)
                        {
                            m_alignedFieldPosition = -1; // reset to take what we are given
                        }

                        // The pending target is cleared here whatever the seek above returned, and
                        // PendingVideoPositionReached fires after the optional Play.
                        m_pendingVideoPosition = -1;
                        
                        if (bPendingPlay)
                        {
                            Log2("TimerCallback_4b", ":before m_videoElement.Play()");
                            m_alignedFieldPosition = -1; // playback must take what it is given

                            m_videoElement.Play();
                        }

                        m_bPendingPlay = false;

                        if (PendingVideoPositionReached != null)
                        {
                            PendingVideoPositionReached(this, CreateVideoEventArgs());
                        }
                    }
                }

                // Variable durations are re-read on every poll. Buffering progress is re-checked
                // through the throttled handler, so changes the element did not report still reach
                // listeners.
                UpdateMediaDurationAndNotify();

                OnBufferingProgressChanged(null, null);
            }
        }

        /// <summary>
        /// Acts only for variable-duration media with a known positive duration. MediaDuration
        /// becomes the element duration minus the platform truncation, at least MIN_DURATION. When
        /// it changes and a listener exists, CueOut moves by the same delta, and the listener may
        /// set a truncation that pulls CueOut back. Example: old 10 s, element 12 s and truncation
        /// 0.5 s give 11.5 s, so CueOut goes from 10 s to 11.5 s. A handler truncation of 1 s then
        /// sets it to 10.5 s. Without a listener only MediaDuration changes.
        /// </summary>
        protected void UpdateMediaDurationAndNotify()
        {
            long videoDuration = this.VideoDuration;

            if (m_mediaDescriptor != null && videoDuration > 0)
            // this code set's duration of media...i.e. sectionCueOut is set
            {
                if (m_videoElement == null || !m_videoElement.HasVariableDuration)
                {
                    return;
                }

                long oldMediaDuration = m_mediaDescriptor.MediaDuration;

                long newDuration = videoDuration - m_platformVideoCapabilities.VideoTruncation;

                if (newDuration < MIN_DURATION)
                {
                    newDuration = MIN_DURATION;
                }

                m_mediaDescriptor.MediaDuration = newDuration;

                if (m_mediaDescriptor.MediaDuration != oldMediaDuration
                    && VideoDurationChanged != null)
                {
                    Renmevik.Component.Media.VideoDurationChangedEventArgs videoDurationHandlerInfo;
                    // create handler info..
                    videoDurationHandlerInfo = new Renmevik.Component.Media.VideoDurationChangedEventArgs();

                    videoDurationHandlerInfo.VideoNodeId = this.Id;
                    videoDurationHandlerInfo.OldDuration = oldMediaDuration;
                    videoDurationHandlerInfo.NewDuration = m_mediaDescriptor.MediaDuration;

                    long delta = m_mediaDescriptor.MediaDuration - oldMediaDuration;

                    m_mediaDescriptor.CueOut += delta; // player sections

                    VideoDurationChanged(this, videoDurationHandlerInfo);

                    if (videoDurationHandlerInfo.VideoTruncation > 0)
                    {
                        long newCueOut = m_mediaDescriptor.MediaDuration - videoDurationHandlerInfo.VideoTruncation;
                        if (newCueOut < MIN_DURATION)
                        {
                            newCueOut = MIN_DURATION;
                        }
                        m_mediaDescriptor.CueOut = newCueOut;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// VideoPlayer events
        /// </summary>
        #region VideoPlayer events

        public void OnMediaReady(object sender, Renmevik.Component.Media.VideoEventArgs e)
        {
            // Marks the media ready but not opened, which raises TransportStateChanged, and
            // notifies listeners. If a play was requested during loading it then calls Play, which
            // starts the element through the initial-play branch unless that branch has already
            // been used.
            Log2("OnMediaReady", "");

            this.IsMediaReadyButNotOpenedYet = true;

            if (MediaReady != null)
            {
                MediaReady(this, CreateVideoEventArgs());
            }

            // if we are going to Play() and we need to wait for IsMediaReadyButNotOpenedYet to be true we assume
            // that we can call the INITIAL Play() here so media is loaded or prebuffered...
            if (m_bPendingPlay)
            {
                Log2("OnMediaReady", "m_bPendingPlay=true, after notifying, before INITIAL PLAY");
                Play();
            }
        }

        /// <summary>
        /// Ends loading under the lock so Update and SetVideoPosition see it together with the
        /// other flags. It records that the file opened, which permits retries in OnMediaFailed,
        /// updates a variable duration and notifies listeners. A preload is finished by pausing the
        /// element, so the opened media does not run on.
        /// </summary>
        public void OnMediaOpened(object sender, Renmevik.Component.Media.VideoEventArgs e)
        {
            Log2("OnMediaOpened", "");
            lock (this)
            {
                m_bLoading = false;
                this.IsMediaReadyButNotOpenedYet = false;
                m_bVideoFileExists = true;
            }

            UpdateMediaDurationAndNotify();

            if (MediaOpened != null)
            {
                MediaOpened(this, CreateVideoEventArgs());
            }

            if (m_bPreloading)
            {
                m_videoElement.Pause();
            }
            m_bPreloading = false;
        }
        /// <summary>
        /// Disconnects and reconnects at position 0, paused, then raises TimelineChanged.
        /// Exceptions from the deactivate step are caught so the activate step still runs.
        /// </summary>
        private void TryReopen()
        {
            try
            {
                Log2("OnMediaFailed.RecoveryAction", "before timed Deactivate");
                this.Deactivate(true, false);
                Log2("OnMediaFailed.RecoveryAction", "after timed Deactivate");

            }
            catch (Exception)
            {
            }

            try
            {
                Log2("OnMediaFailed.RecoveryAction", "before timed Activate");

                this.Activate(0, false, VideoPositionRoundingMode.ToNearestField);
                Log2("OnMediaFailed.RecoveryAction", "after timed Activate");

                if (TimelineChanged != null)
                {
                    TimelineChanged(this, CreateVideoEventArgs());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sorts failures. ShouldResetSource clears the source first. Colour-depth, display,
        /// video-open and smooth-playback errors are only passed on to MediaFailed. Other failures
        /// are retried by reconnecting when the media has opened before and the failure allows a
        /// retry. Anything else is reported as a missing file, with the pending seek dropped and
        /// TransportStateChanged raised.
        /// </summary>
        public void OnMediaFailed(object sender, Renmevik.Component.Media.VideoExceptionEventArgs e)
        {
            Renmevik.Component.Media.MediaFailedException mfe = null;
            if (e.ErrorException != null)
            {
                mfe = e.ErrorException as Renmevik.Component.Media.MediaFailedException;
                Log2("OnMediaFailed", e.ErrorException.ToString());
            }
            else
            {
                Log2("OnMediaFailed", e.ToString());
            }

            if (e.ShouldResetSource)
            {
                m_videoElement.Source = null;
            }

            if (mfe != null)
            {
                if (mfe.ErrorType == Renmevik.Component.Media.MediaFailedErrorType.ColorDepth ||
                    mfe.ErrorType == Renmevik.Component.Media.MediaFailedErrorType.Display ||
                    mfe.ErrorType == Renmevik.Component.Media.MediaFailedErrorType.VideoOpen)
                {
                    if (MediaFailed != null)
                    {
                        MediaFailed(this, e);
                    }
                    return;
                }
            }

            if (mfe != null && mfe.ErrorType == Renmevik.Component.Media.MediaFailedErrorType.VideoSmoothPlayback)
            {
                if (MediaFailed != null)
                {
                    MediaFailed(this, e);
                }
            }
            else if (m_bVideoFileExists && e.ShouldRetry)
            {
                // The retry resumes from the last accepted seek target and the last reported
                // play/pause state, captured now because the timed callbacks run later. Deactivate
                // runs after 1000 ms and Activate after 2000 ms; TimelineChanged fires now and
                // again after reactivation.
                bool bPlay = m_lastPlayPauseState == Renmevik.Component.Media.TransportState.Playing;
                long position = m_currentVideoPosition;

                Log2("OnMediaFailed", "will retry in 1000ms");

                Renmevik.Common.ExtendedDispatcher.Dispatcher.TimedInvoke(1000, delegate()
                    {
                        try
                        {
                            Log2("OnMediaFailed", "before timed Deactivate");
                            
                            this.Deactivate(true, false);

                            Log2("OnMediaFailed", "after timed Deactivate");

                        }
                        catch (Exception)
                        {
                        }
                    }
                );

                Renmevik.Common.ExtendedDispatcher.Dispatcher.TimedInvoke(2000, delegate()
                    {
                        try
                        {
                            Log2("OnMediaFailed", "before timed Activate");

                            this.Activate(position, bPlay, VideoPositionRoundingMode.ToNearestField);
                            Log2("OnMediaFailed", "after timed Activate");

                            if ( TimelineChanged != null )
                            {
                                TimelineChanged(this, CreateVideoEventArgs());
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                );

                if (TimelineChanged != null)
                {
                    TimelineChanged(this, CreateVideoEventArgs());
                }
            }
            else
            {
                Log2("OnMediaFailed", "the video file doesn't seem to exist");

                if (MediaFailed != null)
                {
                    MediaFailed(this, e);
                }

                m_pendingVideoPosition = -1;

                if (TransportStateChanged != null)
                {
                    TransportStateChanged(this, CreateVideoEventArgs());
                }
            }
        }

        /// <summary>
        /// Forwards buffering progress only for a real source, throttled: it fires at 0, at 1, on a
        /// drop, or on a rise of at least 0.02 since the last forwarded value. Example: after 0.30,
        /// a reading of 0.31 is skipped and 0.32 is forwarded. Update also calls this with null
        /// arguments, which it does not read.
        /// </summary>
        public void OnBufferingProgressChanged(object sender, Renmevik.Component.Media.VideoEventArgs e)
        {
            if (m_videoElement.Source == null || m_videoElement.Source.IsMedialess)
            {
                return;
            }

            string path = m_videoElement.Source.GetPath(0);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            double newBufferingProgress = m_videoElement.BufferingProgress;

            if (newBufferingProgress == 0 || newBufferingProgress == 1 ||
                newBufferingProgress - m_oldBufferingProgress >= 0.02 || newBufferingProgress < m_oldBufferingProgress)
            {
                if (BufferingProgressChanged != null)
                {
                    BufferingProgressChanged(this, CreateVideoEventArgs());
                }

                m_oldBufferingProgress = newBufferingProgress;
            }
        }

        /// <summary>
        /// Same throttling with a 0.005 step. Whether any source is remote is updated on every
        /// call. Each forwarded value goes, with the element's progress offset, to the download
        /// manager before listeners hear of it, so IsComplete already reflects it.
        /// </summary>
        public void OnDownloadProgressChanged(object sender, Renmevik.Component.Media.VideoEventArgs e)
        {
            if (m_videoElement.Source == null || m_videoElement.Source.IsMedialess)
            {
                return;
            }

            string path = m_videoElement.Source.GetPath(0);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            double newDownloadProgress = m_videoElement.DownloadProgress;
            double downloadProgressOffset = m_videoElement.DownloadProgressOffset;
            m_progressiveDownloadManager.IsAnySourceRemote = m_videoElement.Source.IsAnyRemote;

            if (newDownloadProgress == 0 || newDownloadProgress == 1 ||
                newDownloadProgress - m_oldDownloadProgress >= 0.005 || newDownloadProgress < m_oldDownloadProgress)
            {
                m_progressiveDownloadManager.OnDownloadProgressChanged(downloadProgressOffset, newDownloadProgress);

                if (DownloadProgressChanged != null)
                {
                    DownloadProgressChanged(this, CreateVideoEventArgs());
                }

                m_oldDownloadProgress = newDownloadProgress;
            }
        }       

        /// <summary>
        /// The event is forwarded every time; only the log entry is limited to real state changes.
        /// </summary>
        public void OnTransportStateChanged(object sender, Renmevik.Component.Media.VideoEventArgs e)
        {
            if (m_videoElement.TransportState != m_lastState)
            {
                Log2("OnCurrentStateChanged", "");
                m_lastState = m_videoElement.TransportState;
            }

            if (TransportStateChanged != null)
            {
                TransportStateChanged(this, CreateVideoEventArgs());
            }
        }

        #endregion

        #region Playback State Machine members

        /// <summary>
        /// m_lastPlayPauseState is the play/pause state Update last reported, starting as Playing,
        /// and decides whether a retry in OnMediaFailed resumes playing. m_bPreloading runs from
        /// PreloadIfRequired until OnMediaOpened or Activate. The two progress fields hold the last
        /// forwarded values, with -1 meaning none yet.
        /// </summary>
        protected Renmevik.Component.Media.TransportState m_lastPlayPauseState;

        protected bool m_bPreloading;

        protected double m_oldBufferingProgress;
        protected double m_oldDownloadProgress;

        #endregion

        public Renmevik.Component.Media.TransportState LastPlayPauseState
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsReady
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanPlay
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanPause
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanTogglePlayPause
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanStop
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanStepFrames(int nFrames)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each frame is two fields. Without native stepping the element does not move and only the
        /// log entry is written.
        /// </summary>
        public void StepFrames(int nFrames, Renmevik.Component.Media.PositioningMode positioningMode)
        {
            if (m_videoElement.SupportsNativeStepping)
            {
                m_videoElement.StepFields(nFrames * 2, positioningMode);
            }

            Log2("StepFrames ", "m_videoElement.Position=" + m_videoElement.Position.ToString());
        }

        private bool m_bEndOfStreamReached;

        private void VideoElement_VideoPositionChanged(object sender, Renmevik.Component.Media.VideoEventArgs e)
        {
            if (VideoPositionChanged != null)
            {
                VideoPositionChanged(this, CreateVideoEventArgs());
            }
        } 

        /// <summary>
        /// Only sets a flag; the next Update treats it like reaching cue-out, pausing, raising
        /// SectionCueOutReached and clearing it. Activate, Deactivate and InitPrivate also clear
        /// it.
        /// </summary>
        private void VideoElement_EndOfStreamReached(object sender, Renmevik.Component.Media.VideoEventArgs videoEventArgs)
        {
            Log2("OnEndOfStreamReached", "");
            m_bEndOfStreamReached = true;
        }

        /// <summary>
        /// Fullscreen changes are forwarded only while this object is active, so an inactive object
        /// sharing the element reports nothing.
        /// </summary>
        private void OnVideoElementFullscreenChanged(object sender, bool isFullscreen)
        {
            if (this.IsActive && VideoElementFullscreenChanged != null)
            {
                VideoElementFullscreenChanged(this, isFullscreen);
            }
        }

        private const int ElementStateUndefined = -99;
        private const int ElementStateUnknown = -44;
        private const int ElementStatePlaying = -55;

        /// <summary>
        /// Static test switch shared by all instances: when set, Deactivate leaves the element
        /// visible.
        /// </summary>
        public static bool m_bTestMode = false;

        /// <summary>
        /// 0.1 s in 100 ns reference units; the lower bound for variable durations and for cue-outs
        /// set after a truncation.
        /// </summary>
        public static long MIN_DURATION = TimeConversion.SecondsToReferenceTime(0.100);

        /// <summary>
        /// Incremented in each constructor to number instances for logging.
        /// </summary>
        protected static int g_nextAAID = 0;
    }
}
