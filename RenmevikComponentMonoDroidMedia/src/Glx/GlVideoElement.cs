/*
 * Wraps an inner ExtractorMediaPlayer and exposes it as a video element with transport state,
 * positioning and failure events. Assigning Source interrupts any load that is still running,
 * resets the player and starts a thread for SetSourceToInnerMediaPlayer. That thread pauses the
 * music service, sets the path and calls PrepareAsync. Inner player events come back through
 * handlers that move the element's own InternalState and raise public events on the UI dispatcher.
 * Failures set State to Error and clear Source. They can offer RetrySetSource, which reloads the
 * last non-null source. m_setSourceLock serializes the Source setter, the load thread and
 * disposal.
 */
using System;
using System.Timers;
using System.Threading;

using Android.App;
using Android.Util;
using Android.Net;
using Android.Content;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Common;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
    public class GlVideoElement : DisposableObject, IVideoElement, IInternalTrackVideoElement
    {
        public event EventHandler PositioningModeChanged;

        /// <summary>
        /// The element's own lifecycle, kept apart from the inner player's state;
        /// InternalStateToTransportState combines the two.
        /// </summary>
        enum InternalState
        {
            None = -1,
            NotCreated,
            Idle,
            Initialized,
            Preparing,
            Prepared,
            Error = 10,
            Destroyed
        }

        /// <summary>
        /// Broadcast action and extras sent before every load, asking the music service to pause so
        /// its audio does not overlap the video.
        /// </summary>
        string MUSIC_SERVICE_CMD = "com.android.music.musicservicecommand";
        string MUSIC_CMD_NAME = "command";
        string MUSIC_CMD_PAUSE = "pause";
        /// <summary>
        /// Volume and playback rate are cached here so they can be applied when the inner player is
        /// created and forwarded on every later set.
        /// </summary>
        float m_volume = 0.5f;
        InternalState m_internalState;
        IMediaPlayerInternal m_mediaPlayer;
        Context m_context;
        SurfaceWrapper m_decodingSurface;
        IPlayerClock m_playerClock;
        bool m_isSurfaceReady;
        double m_playbackRate = 1;
        double m_bufferingProgress;
        MediaPathList m_source;
        /// <summary>
        /// Keeps the last non-null source even after Source is cleared on failure, so
        /// RetrySetSource can load it again.
        /// </summary>
        MediaPathList m_lastSource;
        FrameRate m_frameRate;
        /// <summary>
        /// False from every Source assignment until DoMediaPlayerPrepared sets it to true.
        /// </summary>
        bool m_isReady;
        bool m_isVisible = true;
        /// <summary>
        /// Checked by the load thread under m_setSourceLock, so a load thread that gets the lock
        /// after disposal does nothing.
        /// </summary>
        bool m_isDisposed;
        PlatformVideoCapabilites m_platformVideoCapabilites = new PlatformVideoCapabilites();

        public GlVideoElement(Context context, IPlayerClock playerClock)
        {
            // Per-instance number that appears in every log line to tell elements apart.
            __AAID = g_nextId++;
            Log1("GlVideoElement.ctr");
            m_context = context;
            m_playerClock = playerClock;

            CreateInnerMediaPlayer();
            m_source = null;
            m_lastSource = null;
            m_isReady = false;
            m_isDisposed = false;
        }

        protected override void DisposeDerived()
        {
            // Asked outside the lock: the load thread holds m_setSourceLock while it runs
            // SetSource, so the pending load is interrupted before this thread waits on that lock.
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.InterruptSetSourceIfRequired();
            }
            lock (m_setSourceLock)
            {
                Log1("GlVideoElement.DisposeDerived");
                LogInfo("DESTROY");
                UnRegisterFromEvents();

                if (m_mediaPlayer != null)
                {
                    // Setting Destroyed raises TransportStateChanged while the player still
                    // exists, then the player is reset, destroyed and dropped.
                    State = InternalState.Destroyed;
                    m_mediaPlayer.Reset();
                    m_mediaPlayer.Destroy();
                    m_mediaPlayer = null;
                    m_source = null;
                }
                m_isDisposed = true;
            }
        }

        public event VideoEventHandler MediaReady;

        public event VideoEventHandler MediaOpened;

        public event VideoExceptionEventHandler MediaFailed;

        public event VideoEventHandler TransportStateChanged;

        public event VideoEventHandler BufferingProgressChanged;

        public event VideoEventHandler DownloadProgressChanged;

        public event VideoEventHandler VideoPositionChanged;

        public event VideoEventHandler EndOfStreamReached;

        bool IsMediaPlayerReady
        {
            get
            {
                if(m_mediaPlayer == null)
                {
                    return false;
                }

                var state = m_mediaPlayer.State;
                // Play and Pause do nothing unless the inner player is prepared, paused, playing
                // or seeking; a call made while preparing is dropped, not queued.
                if(state == ExtractorMediaPlayer.InternalState.Prepared ||
                    state == ExtractorMediaPlayer.InternalState.Paused ||
                    state == ExtractorMediaPlayer.InternalState.Playing ||
                    state == ExtractorMediaPlayer.InternalState.InSeekingWhilePaused ||
                    state == ExtractorMediaPlayer.InternalState.InSeekingWhilePlaying
                    )
                {
                    return true;
                }
                return false;
            }
        }

        public void Play()
        {
            InternalPlay();
        }

        private void InternalPlay()
        {
            if(!IsMediaPlayerReady)
            {
                return;
            }
            m_mediaPlayer.Play();
        }

        public void Pause()
        {
            InternalPause();
        }

        private void InternalPause()
        {
            if (!IsMediaPlayerReady)
            {
                return;
            }
            m_mediaPlayer.Pause();
        }

        public void StepFields(long nFields, PositioningMode positioningMode)
        {
            // Two fields make one frame, and integer division truncates toward zero: 5 fields step
            // 2 frames, and -5 fields step -2 frames.
            m_mediaPlayer.StepFrames((int)(nFields / 2), positioningMode);
        }

        //This method works with fields
        public int GetLimitedSteppableFields(long nFields)
        {
            // Fields are converted to frames and back: asking for 7 fields requests 3 frames, and
            // if all 3 are allowed the result is 6 fields.
            int steppableFrameCount = m_mediaPlayer.GetLimitedSteppableFrames((int)(nFields / 2));
            return 2*steppableFrameCount;            
        }

        public int GetLimitedSteppableFrames(int nFrames)
        {
            return m_mediaPlayer.GetLimitedSteppableFrames(nFrames);
        }

        public bool SupportsNativeStepping
        {
            // The capability properties all read a PlatformVideoCapabilites instance that each
            // element creates for itself.
            get { return m_platformVideoCapabilites.SupportsNativeStepping; }
        }

        public bool SupportsPreloading
        {
            get { return m_platformVideoCapabilites.SupportsPreloading; }
        }

        public bool IsSingleton
        {
            get { return m_platformVideoCapabilites.IsSingleton; }
        }

        public int MaxConnectedCount
        {
            get { return m_platformVideoCapabilites.MaxConnectedCount; }
        }

        public int MaxIncompleteCount
        {
            get { return m_platformVideoCapabilites.MaxIncompleteCount; }
        }

        public long CorrectionForPositioning
        {
            get { return m_platformVideoCapabilites.CorrectionForPositioning; }
        }

        public bool HasVariableDuration
        {
            get
            {
                if(m_mediaPlayer == null)
                {
                    return false;
                }

                return m_mediaPlayer.HasVariableDuration;
            }
        }

        public MediaPathList Source
        {
            get
            {
                return m_source;
            }
            set
            {
                // A pending load for the old source is interrupted before the lock is taken;
                // otherwise this thread could wait on the load thread that holds it.
                if(!ReferenceEquals(value,m_source))
                {
                    if (m_mediaPlayer != null)
                    {
                        m_mediaPlayer.InterruptSetSourceIfRequired();
                    }
                }
                lock (m_setSourceLock)
                {
                    // A medialess list is rejected with an exception before any state changes.
                    if (value != null && value.IsMedialess)
                    {
                        LogInfo("VideoElement.SetSource: value != null && value.IsMedialess");
                        throw new MediaComponentException("VideoElement.SetSource: value != null && value.IsMedialess");
                    }
                    // IsReady is reset before the equality checks, so assigning the current source
                    // again also clears it.
                    m_isReady = false;
                    String strVal = (value != null) ? value.ToString() : "(null)";
                    LogInfo("VideoElement.SetSource: " + strVal);

                    // The same reference, or an Equals-equal list, keeps the current load and does
                    // not reload.
                    if (ReferenceEquals(m_source, value))
                    {
                        return;
                    }
                    if (value != null && m_source != null && m_source.Equals(value))
                    {
                        return;
                    }


                    // The inner player is reset only if a source was loaded; assigning null stops
                    // here, with the player reset and nothing loading.
                    if (m_source != null)
                    {
                        m_mediaPlayer.Reset();
                    }
                    m_source = value;
                    if (m_source != null)
                    {
                        m_lastSource = m_source;
                        // Loading runs on its own thread because SetSourceToInnerMediaPlayer may
                        // block; that thread takes m_setSourceLock, so it starts only after this
                        // setter releases it.
                        System.Threading.Thread thread = new System.Threading.Thread(SetSourceToInnerMediaPlayer);
                        thread.Start();
                    }
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                return m_isVisible;
            }
            set
            {
                if (m_isVisible == value)
                {
                    return;
                }
                LogInfo("IsVisible to " + value);
                m_isVisible = value;
            }
        }

        public TransportState TransportState
        {
            get
            {
                TransportState transportState = InternalStateToTransportState(); 
                return transportState;
            }
        }

        public bool AutoPlay
        {
            get { return false; }
        }

        public long Position
        {
            get
            {
                // Returns 0 in every state except Prepared and None, so reads during loading or
                // after failure never reach the inner player.
                if (State == InternalState.NotCreated ||
                    State == InternalState.Preparing ||
                    State == InternalState.Idle ||
                    State == InternalState.Initialized ||
                    State == InternalState.Error ||
                    State == InternalState.Destroyed)
                {
                    return 0;
                }

                long position = m_mediaPlayer.Position;
                return position; 
            }
        }

        public void SetPosition(long position, PositioningMode positioningMode)
        {
            // Seeks are ignored until the element is Prepared; a seek requested while preparing is
            // not kept for later.
            if (State == InternalState.NotCreated ||
                State == InternalState.Preparing ||
                State == InternalState.Idle ||
                State == InternalState.Initialized ||
                State == InternalState.Error ||
                State == InternalState.Destroyed)
            {
                return;
            }
            LogInfo2("SetPos - request seeking to " + position);

            if (m_mediaPlayer != null)
            {
                LogInfo2("------------------ SetPos before SeekTo() " + position);
                m_mediaPlayer.SeekTo(position, positioningMode);
                LogInfo2("------------------ SetPos after SeekTo() " + position);

                // A seek can move the inner player into a seeking state, which
                // InternalStateToTransportState maps differently, so listeners are told to re-read
                // TransportState.
                NotifyTransportStateChanged();
            }
        }

        public long Duration
        {
            get {
                if (State == InternalState.NotCreated ||
                    State == InternalState.Preparing ||
                    State == InternalState.Idle ||
                    State == InternalState.Initialized ||
                    State == InternalState.Error ||
                    State == InternalState.Destroyed)
                {
                    return 0;
                }

                long duration = m_mediaPlayer.Duration;
                return duration; 
            }
        }

        public double Volume
        {
            get
            {
                return m_volume;
            }
            set
            {
                // Stored as a float; if no player exists yet, CreateInnerMediaPlayer applies the
                // cached value.
                m_volume = (float)value;
                if (m_mediaPlayer != null)
                {
                    m_mediaPlayer.SetVolume(m_volume);
                }
            }
        }

        public double DownloadProgress
        {
            get
            {
                if (m_mediaPlayer != null)
                {
                    return m_mediaPlayer.DownloadProgress;
                }
                return 0.0;
            }
        }

        public double DownloadProgressOffset
        {
            get
            {
                if (m_mediaPlayer != null)
                {
                    return m_mediaPlayer.DownloadProgressOffset;
                }
                return 0.0;
            }
        }

        public double BufferingProgress
        {
            get
            {
                return m_bufferingProgress;
            }
        }

        public long BufferingTime
        {
            get { return 0; }
        }

        public double PlaybackRate
        {
            get
            {
                return m_playbackRate;
            }
            set
            {
                m_playbackRate = value;
                if (m_mediaPlayer != null)
                {
                    m_mediaPlayer.PlaybackRate = value;
                }
            }
        }

        public Component.Media.FrameRate FrameRate
        {
            get
            {
                return m_frameRate;
            }
            set
            {
                m_frameRate = value;
            }
        }

        InternalState State
        {
            get
            {
                return m_internalState;
            }
            set
            {
                // Notifies only on a real change, so the Initialized and then Preparing steps in
                // SetSourceToInnerMediaPlayer raise two notifications.
                if (m_internalState == value)
                {
                    return;
                }
                m_internalState = value;
                NotifyTransportStateChanged();
            }
        }

        public Component.Media.PositioningMode PositioningMode
        {
            get
            {
                if (m_mediaPlayer == null)
                {
                    // Without a player, the element reports Exact positioning and a jog direction
                    // of 1.
                    return PositioningMode.Exact;
                }
                return m_mediaPlayer.PositioningMode;
            }
        }

        public int LastJoggingDir
        {
            get
            {
                if (m_mediaPlayer == null)
                {
                    return 1;
                }
                return m_mediaPlayer.LastJoggingDir;
            }
        }

        public bool IsReady
        {
            get
            {
                return m_isReady;
            }
        }

        void ExecuteOnUIThread(Action action)
        {
            var dispatcher = ExtendedDispatcher.Dispatcher;
            // On the dispatcher thread the action runs at once and synchronously; from other
            // threads it is queued and the caller does not wait.
            if (dispatcher.CheckAccess())
            {
                action();
                return;
            }
            dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Creates the one inner player used for this element's whole life, applies the cached
        /// volume and rate, and subscribes the handlers that UnRegisterFromEvents removes on
        /// dispose.
        /// </summary>
        void CreateInnerMediaPlayer()
        {
            Log1("CreateInnerMediaPlayer: before creating m_mediaPlayer");

            m_mediaPlayer = new ExtractorMediaPlayer();


            State = InternalState.Idle;
            m_mediaPlayer.SetVolume(m_volume);
            m_mediaPlayer.PlaybackRate = m_playbackRate;
            RegisterToEvents();
        }

        /// <summary>
        /// Serializes the Source setter, SetSourceToInnerMediaPlayer and DisposeDerived.
        /// </summary>
        object m_setSourceLock = new object();

        void SetSourceToInnerMediaPlayer()
        {
            lock(m_setSourceLock)
            {
                // The element may have been disposed, or Source cleared, between the thread
                // starting and the lock being taken; then nothing is loaded.
                if (m_isDisposed || m_source == null)
                {
                    return;
                }

                // This exception is thrown on the load thread, not back to the code that assigned
                // Source.
                if (m_source == null || m_source.MediaCount == 0 || string.IsNullOrEmpty(m_source.GetPath(0)))
                {
                    throw new MediaComponentException("GlVideoElement.SetSourceToInnerMediaPlayer: m_source == null || m_source.MediaCount == 0 || string.IsNullOrEmpty(m_source.GetPath(0))");
                }

                Log("SetSourceToInnerMediaPlayer");
                Intent i = new Intent(MUSIC_SERVICE_CMD);
                i.PutExtra(MUSIC_CMD_NAME, MUSIC_CMD_PAUSE);
                m_context.SendBroadcast(i);

                LogWarning("Attempting  to set inner mediaplayer source with " + m_source.ToString());
                // Only the first path of the list is used.
                State = InternalState.Idle;
                var path = m_source.GetPath(0);

                try
                {
                    // The decoding surface and frame rate are read now, so SetDecodingSurface and
                    // FrameRate must be set before Source to take effect. A false result leaves
                    // State at Idle and starts no prepare.
                    if (!m_mediaPlayer.SetSource(path, m_frameRate, m_decodingSurface, m_playerClock, m_context))
                    {
                        return;
                    }
                }
                catch (MediaFailedException e)
                {
                    // Only MediaFailedException asks for a retry option; any other exception is
                    // wrapped as GeneralError and offers no recovery.
                    DispatchMediaFailed(e,true);
                    return;
                }
                catch (System.Exception e)
                {
                    var e2 = new MediaFailedException(MediaFailedErrorType.GeneralError, "SetSourceToInnerMediaPlayer", e);
                    DispatchMediaFailed(e2);
                    return;
                }
                State = InternalState.Initialized;
                State = InternalState.Preparing;
                // Preparation finishes on the inner player, and its MediaPrepared event moves this
                // element to Prepared.
                m_mediaPlayer.PrepareAsync();
            }
        }
        
        void RegisterToEvents()
        {
            m_mediaPlayer.MediaPrepared += MediaPlayer_MediaPrepared;
            m_mediaPlayer.StateChanged += MediaPlayer_StateChanged;
            m_mediaPlayer.MediaFailed += MediaPlayer_MediaFailed;
            m_mediaPlayer.VideoPositionChanged += MediaPlayer_VideoPositionChanged;
            m_mediaPlayer.EndOfStreamReached += MediaPlayer_EndOfStreamReached;

            m_mediaPlayer.DownloadProgressChanged += MediaPlayer_DownloadProgressChanged;
            m_mediaPlayer.PositioningModeChanged += MediaPlayer_PositioningModeChanged;
        }

        void UnRegisterFromEvents()
        {
            m_mediaPlayer.MediaPrepared -= MediaPlayer_MediaPrepared;
            m_mediaPlayer.StateChanged -= MediaPlayer_StateChanged;
            m_mediaPlayer.MediaFailed -= MediaPlayer_MediaFailed;
            m_mediaPlayer.VideoPositionChanged -= MediaPlayer_VideoPositionChanged;
            m_mediaPlayer.EndOfStreamReached -= MediaPlayer_EndOfStreamReached;
            m_mediaPlayer.DownloadProgressChanged -= MediaPlayer_DownloadProgressChanged;
            m_mediaPlayer.PositioningModeChanged -= MediaPlayer_PositioningModeChanged;

        }

        TransportState InternalStateToTransportState()
        {
            // NotReady is also the result when State is Prepared but the inner player is in a
            // state none of the branches below lists.
            TransportState transportState = TransportState.NotReady;
            switch (State)
            {
                case InternalState.NotCreated:
                case InternalState.Idle:
                case InternalState.Initialized:
                case InternalState.Preparing:
                    transportState = TransportState.NotReady;
                    break;
                case InternalState.Error:
                case InternalState.Destroyed:
                    transportState = TransportState.Error;
                    break;
                case InternalState.Prepared:
                    var mediaPlayerState = m_mediaPlayer.State;
                    if (mediaPlayerState == ExtractorMediaPlayer.InternalState.Paused || mediaPlayerState == ExtractorMediaPlayer.InternalState.Prepared)
                    {
                        transportState = TransportState.Paused;
                    }
                    else if (mediaPlayerState == ExtractorMediaPlayer.InternalState.Playing)
                    {
                        transportState = TransportState.Playing;
                    }
                    else if (mediaPlayerState == ExtractorMediaPlayer.InternalState.InSeekingWhilePaused ||
                        mediaPlayerState == ExtractorMediaPlayer.InternalState.InSeekingWhilePlaying)
                    {
                        // Example: with State Prepared and the inner player seeking while playing,
                        // shuttling gives Jogging, otherwise Playing; seeking while paused without
                        // shuttling gives Paused.
                        if (m_mediaPlayer.IsShuttling)
                        {
                            transportState = TransportState.Jogging;
                        }
                        else
                        {
                            transportState = (mediaPlayerState == ExtractorMediaPlayer.InternalState.InSeekingWhilePlaying) ? TransportState.Playing : TransportState.Paused;
                        }
                    }
                    break;
                default:
                    {
                        // Reached for InternalState.None, the only value no case handles.
                        throw new NotImplementedException();
                    }
            }


            return transportState;
        }

        #region Media Player Event Handlers

        void MediaPlayer_MediaPrepared(object sender, EventArgs e)
        {
            // Always queued with BeginInvoke, even from the UI thread, so State becomes Prepared
            // only after the current dispatcher work is done.
            ExtendedDispatcher.Dispatcher.BeginInvoke(DoMediaPlayerPrepared);
        }

        void MediaPlayer_StateChanged(object sender, ExtractorMediaPlayer.InternalState e)
        {
            NotifyTransportStateChanged();
        }

        void MediaPlayer_VideoPositionChanged(object sender, EventArgs e)
        {
            NotifyVideoPositionChanged();
        }

        void MediaPlayer_EndOfStreamReached(object sender, EventArgs e)
        {
            NotifyEndOfStreamReached();
        }

        void MediaPlayer_DownloadProgressChanged(object sender, VideoEventArgs e)
        {
            NotifyDownloadProgressChanged();
        }

        void MediaPlayer_PositioningModeChanged(object sender, EventArgs e)
        {
            if(PositioningModeChanged != null)
            {
                PositioningModeChanged(sender, e);
            }
        }

        void MediaPlayer_MediaFailed(object sender, MediaFailedException mediaFailedException)
        {
            // HTTP errors are passed on after 500 through m_noConnectionDuringPlaybackTimer;
            // unlike other failures they leave State and Source unchanged and offer no recovery
            // action.
            if (mediaFailedException != null && mediaFailedException.ErrorType == MediaFailedErrorType.HttpError)
            {
                m_noConnectionDuringPlaybackTimer.TimedInvoke(500, () =>
                {
                    if (MediaFailed != null)
                    {
                        var args = new VideoExceptionEventArgs()
                        {
                            ErrorException = mediaFailedException,
                            RecoveryAction = null,
                            ShouldResetSource = false,
                            ShouldRetry = false,
                        };
                        MediaFailed(this, args);
                    }
                });
                return;
            }
            DispatchMediaFailed(mediaFailedException);
        }

        LastActionDispatcherTimer m_noConnectionDuringPlaybackTimer = new LastActionDispatcherTimer();

        void DispatchMediaFailed(MediaFailedException mediaFailedException, bool retrySetSourceOnNoConnection = false)
        {
            // Error is set at once on the calling thread, so TransportState reads Error before the
            // queued DoMediaFailed runs.
            State = InternalState.Error;
            ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
            {
                DoMediaFailed(mediaFailedException,retrySetSourceOnNoConnection);
            });
        }

        void DoMediaFailed(MediaFailedException mediaFailedException, bool retrySetSourceOnNoConnection)
        {
            String prevSource = null;
            if (m_source != null && m_source.MediaCount > 0)
            {
                prevSource = m_source.GetPath(0);
            }

            State = InternalState.Error;
            // Clearing Source resets the inner player; m_lastSource keeps the failed list for a
            // possible retry.
            Source = null;

            if (MediaFailed != null)
            {
                MediaFailedRecoveryHandler handler = null;
                // A retry is offered only when the failure came from SetSourceToInnerMediaPlayer's
                // MediaFailedException catch and was a lost network, a lost connection during
                // playback or a server error.
                if (retrySetSourceOnNoConnection)
                {
                    if (mediaFailedException.ErrorType == MediaFailedErrorType.NetworkUnreachableDuringPlayback ||
                        mediaFailedException.ErrorType == MediaFailedErrorType.HttpConnectionLostDuringPlayback ||
                        mediaFailedException.ErrorType == MediaFailedErrorType.ServerError)
                    {
                        handler = RetrySetSource;
                    }
                }
                var args = new VideoExceptionEventArgs()
                {
                    ErrorException = mediaFailedException,
                    RecoveryAction = handler,
                    ShouldResetSource = false,
                    ShouldRetry = false,
                };
                MediaFailed(this, args);
            }
        }

        void RetrySetSource()
        {
            LogInfo("RetrySetSource: = null");
            // Clearing first makes sure the next assignment loads again: if Source already
            // equalled m_lastSource, the setter would return without reloading.
            Source = null;
            LogInfo("RetrySetSource: m_lastSource = " + ((m_lastSource != null) ? m_lastSource.ToString() : "(null)"));
            Source = m_lastSource;
        }

        void NotifyTransportStateChanged()
        {
            // All public notifications go through ExecuteOnUIThread, so subscribers always run on
            // the dispatcher thread.
            ExecuteOnUIThread(() =>
            {
                if (TransportStateChanged != null)
                {
                    TransportStateChanged(this, new VideoEventArgs());
                }
            });
        }

        void NotifyVideoPositionChanged()
        {
            ExecuteOnUIThread(() =>
            {
                if (VideoPositionChanged != null)
                {
                    VideoPositionChanged(this, null);
                }
            });
        }

        void NotifyEndOfStreamReached()
        {
            ExecuteOnUIThread(() =>
            {
                if (EndOfStreamReached != null)
                {
                    EndOfStreamReached(this, new VideoEventArgs());
                }
            });
        }

        void NotifyDownloadProgressChanged()
        {
            ExecuteOnUIThread(() =>
            {
                if (DownloadProgressChanged != null)
                {
                    DownloadProgressChanged(this, new VideoEventArgs());
                }
            });
        }

        void DoMediaPlayerPrepared()
        {
            LogInfo("Media player is PREPARED");
            // The element may have been disposed while this call was queued; then no state changes
            // and no event is raised.
            if (m_mediaPlayer == null)
            {
                return;
            }
            State = InternalState.Prepared;
            m_isReady = true;
            if (MediaOpened != null)
            {
                LogInfo("Notifying MediaOpened");
                MediaOpened(this, new VideoEventArgs());
            }
        }

        #endregion

        #region Logging

        public int __AAID;
        static int g_nextId;

        String Log1(String msg)
        {
            Object o = m_decodingSurface;
            int i = Thread.CurrentThread.ManagedThreadId;
            // Messages from thread ids above 1 are indented, so they stand apart from thread 1 in
            // console output.
            if (i > 1)
            {
                msg = "                                " + msg;
            }
            // The prefix holds the element id, the managed thread id and a value from
            // ExtractorMediaPlayer.Hex for the decoding surface.
            String msg2 = String.Format("____[{0},{1,2:##},{2}] {3}", __AAID, i, ExtractorMediaPlayer.Hex(o), msg);

            System.Console.WriteLine(msg2);
            return msg2;
        }

        String Log(String format, params Object[] args)
        {
            String msg = string.Format(format, args);
            msg = Log1(msg);
            return msg;
        }

        void LogInfo(string msg)
        {
            var str = Log(msg);
            Renmevik.Component.Media.Logger.Log(str);
        }

        void LogInfo2(string msg)
        {
            var str = Log(msg);
            Renmevik.Component.Media.Logger.Log(str);
        }

        void LogWarning(string msg)
        {
            var str = Log(msg);
            Renmevik.Component.Media.Logger.LogWarning(str);
        }

        void LogError(string msg)
        {
            var str = Log("ERROR " + msg);
            Renmevik.Component.Media.Logger.LogError(str);
        }

        #endregion

        public void SetDecodingSurface(SurfaceWrapper surface)
        {
            // Read only when a load starts in SetSourceToInnerMediaPlayer, so a new surface
            // reaches the player only with the next Source assignment.
            m_decodingSurface = surface;
        }
    }

}
