using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Media;
using Java.Nio;
using System.Diagnostics;
using Android.Runtime;
using Renmevik.Common;
using Renmevik.Component.Media;
using Android.Content;
using Android.Net;

namespace Renmevik.Component.MonoDroidMedia
{
	/// <summary>
    /// A simple media player based on the Android MediaExtractor and MediaCodec APIs
    /// </summary>
    public partial class ExtractorMediaPlayer : IMediaPlayerInternal
    {
 
		/// <summary>
		/// Modes of operation of the player-internal state machine.
		/// </summary>
		public enum InternalState
		{
			// The player has no source or state has been reset.
			NotInitialized,

			// The player has source but has not been prepared yet.
			Initialized,

			// The player is preparing by itself as part of the call to PrepareAsync.
			Preparing,

			// The player is prepared and available for playback once the initial buffer has completed.
			Prepared,

			// The player is playing.
			Playing,

			// Playback has completed or is still in progress but a user seek has been performed
			// to move the playhead to a specific timestamp.
			Paused,

			// Playback has completed and was not stopped in the meantime using a Seek operation.
			EndOfStreamReached,

			// Userseek from Playing state
			InSeekingWhilePlaying,
			
			// Userseek from Paused state
			InSeekingWhilePaused,

			// An error occurred.
			InvalidFileError,

			// The player has been destroyed.
			Destroyed,
		}

		// Indicates a pending play-pause (play/pause/stop) operation
		private enum PlayPauseState
		{
			None,
			Play,
			Pause,
		}

		private enum ErrorState
		{
			NoError,
			ErrorOccurred,
			ErrorReported,
		}


        public class BufferingUpdateEventArgs : EventArgs
        {
            private long m_bufferingStartPosition;
            private long m_bufferingCurrentPosition;
            private long m_fileLength;

            public BufferingUpdateEventArgs(long bufferingStartPosition, long bufferingCurrentPosition, long fileLength)
            {
                m_bufferingStartPosition = bufferingStartPosition;
                m_bufferingCurrentPosition = bufferingCurrentPosition;
                m_fileLength = fileLength;
            }

            public double Progress
            {
                // Progress is the share of the file buffered since the buffering start. A zero
                // file length gives infinity or NaN.
                get { return (m_bufferingCurrentPosition - m_bufferingStartPosition) / (double)m_fileLength; } 
            }
        }

        /// <summary>
        /// The minimum count of queued buffers that is always guaranteed.
        /// </summary>
        private const int MinBufferCount = 2;

        private PlayPauseState m_pendingPlayPauseState = PlayPauseState.None;
        private long m_tempSeekToPosition = -1; // The last temporary resting place that was received 
        private long m_pendingSeekToPosition = -1; // The seek request that is currently being handled 
        private int m_pendingSeekToJoggingDir = 0; // The seek request that is currently being handled 

        private InternalState m_internalState;
        private object m_seekToLock = new object(); // Used for both m_pendingSeekToPosition and m_tempSeekToPosition
        private Renmevik.Component.Media.FrameRate m_frameRate;
        private double m_playbackRate = 1;
        private string m_sourceUrl;
        private bool m_isBufferSource;
        private IMediaExtractor m_mediaExtractor;
        private SurfaceWrapper m_surfaceWrapper;
        private IPlayerClock m_playerClock;

        private System.Collections.Generic.Dictionary<int, DecoderState> m_decoderStateMap;

        private Thread m_clockThread;
        private Thread m_decodingThread;
        private Thread m_extractionThread;
        private Thread m_videoThread;
        private Thread m_audioThread;

        private EventWaitHandle m_clockTicked;

        // To notify the clock thread that it should exit
        private EventWaitHandle m_clockExitRequested;
        // Set by the clock thread to indicate it handled the exit notification
        private EventWaitHandle m_clockExitHandled;

        private EventWaitHandle m_requestPending;
        private EventWaitHandle m_requestHandled;

        // Set by the decoding thread to flush the audio
        private EventWaitHandle m_audioFlushRequested;
        // Set by the audio thread to indicate that audio flushing has completed
        private EventWaitHandle m_audioFlushHandled;

        // Set by the decoding thread to flush the video
        private EventWaitHandle m_videoFlushRequested;
        // Set by the video thread to indicate that video flushing has completed
        private EventWaitHandle m_videoFlushHandled;

        // To notify the video thread that it should exit
        private EventWaitHandle m_videoExitRequested;
        // Set by the video thread to indicate it handled the exit notification
        private EventWaitHandle m_videoExitHandled;

        // To notify the audio thread that it should exit
        private EventWaitHandle m_audioExitRequested;
        // Set by the audio thread to indicate it handled the exit notification
        private EventWaitHandle m_audioExitHandled;

        // To notify the extraction thread that it should exit
        private EventWaitHandle m_extractionExitRequested;
        // Set by the extraction thread to indicate it handled the exit notification
        private EventWaitHandle m_extractionExitHandled;

        private WaitHandle[] m_waitHandles;
        private long m_duration;
        private long m_videoDuration;
        private long m_audioDuration;
        private int m_audioSampleRate;
        private int m_audioChannelCount;
        private bool m_hasRenderedAtLeastOneVideoSampleSinceInit;
        private int m_videoWidth;
        private int m_videoHeight;
        private long m_videoKeyFrameInterval;
        private long m_potentialVideoKeyFrameInterval;

        private AudioTrack m_audioTrack;
        private int m_audioBufferSize;
        private int m_totalAudioBytesWritten = 0;
        private object m_audioLock;
        private List<AudioSample> m_audioSamples;
        private ObjectPool<AudioSample> m_audioSamplePool;
        private object m_audioSamplesLock;
        private bool m_mustFillAudioTrack;
        private ByteBufferPool m_audioByteBufferPool;

        private ErrorState m_errorState = ErrorState.NoError;
        private MediaFailedException m_error = null;
        private bool m_isRemoteVideo;
        private bool m_hasReportedConnectionProblem = false;
        private DateTime m_lastConnectionCheckTime;
        private DateTime m_lastConnectionProblemReportTime;

        private bool m_useClock = false;
        private Context m_context;

        public int __AAID;

        /// <summary>
        /// When jogging, position changes when a video sample has been rendered at the new position.
        /// The theoretical position indicates the new position even before the video sample with a corresponding timestamp has been rendered
        /// </summary>
        private long m_theoreticalPosition;

		/// <summary>
		/// Indicates the current direction of jogging.
		/// </summary>
		private int m_joggingDir = 0;

		/// <summary>
		/// Indicates the previous direction of jogging. Set even after jogging has stopped.
		/// </summary>
		private int m_lastJoggingDir = 0;

		public int LastJoggingDir
		{
			get { return m_lastJoggingDir; }
		}
		
        /// <summary>
        /// Increment for each event when ending jogging, so that ending jogging can be canceled if a new jogging
        /// request arrives before it had a chance to occur because of the timer.
        /// </summary>
        private long m_endJoggingRequestId;

		/// <summary>
		/// Check that the jog to position is reached even when no OnDecodeReady is reached any more
		/// </summary>
		private Renmevik.Common.IntervalDispatcherTimer m_checkPendingJoggingToPositionTimer;
	
	 	private Renmevik.Component.Media.PositioningMode m_positioningMode;
	    public Renmevik.Component.Media.PositioningMode PositioningMode { get { return m_positioningMode; }}
	
        /// <summary>
        /// Indicates if a seek operation is underway.
        /// </summary>
        private bool m_isSeeking;
        
        /// <summary>
        /// Indicates if the video output buffers have really been flushed (important for the first seek).
        /// </summary>
        private bool m_hasVideoReallyFlushed;
        
        /// <summary>
        /// Thread id of the extraction thread, used for debug logging
        /// </summary>
        private int m_extractionThreadId;

        /// <summary>
        /// Thread id of the audio thread, used for debug logging
        /// </summary>
        private int m_audioThreadId;

        /// <summary>
        /// Thread id of the video thread, used for debug logging
        /// </summary>
        private int m_videoThreadId;

        private DecoderState m_audioDecoderState;
        private DecoderState m_videoDecoderState;

        private ByteBuffer m_byteBuffer;

		/// <summary>
		/// If true, then too many catchups in a short time cause the player to be paused and restarted.
		/// </summary>
		private bool m_mustApplyCatchupDeblocking;

		private int m_catchupCount = 0;
		private int m_catchupIndex = 0;

		public ExtractorMediaPlayer()
		{
			State = InternalState.NotInitialized;
			__AAID = g_nextId++;

			m_seekToLock = new object();
            m_audioLock = new object();
            m_audioSamplesLock = new object();
            m_audioSamples = new List<AudioSample>();
            m_audioSamplePool = new ObjectPool<AudioSample>(false);
            m_audioByteBufferPool = new ByteBufferPool(false);
		}

        /// <summary>
        /// True while a seek is in progress and no video sample has been rendered yet.
        /// </summary>
        public bool IsShuttling
        {
        	get
        	{
        		if (m_internalState == InternalState.InSeekingWhilePlaying || m_internalState == InternalState.InSeekingWhilePaused)
        		{
        			return m_videoRendererPosition < 0;
        		}
        		return false;
            }
        }

		/// <summary>
		/// The setter has side effects. Entering Playing starts the audio track, records the play
		/// start time and base positions, and clears any seek or jog targets. Leaving Playing
		/// pauses the track and clears them. Without audio, the video renderer position is the
		/// base, and a negative one throws.
		/// </summary>
		public InternalState State
		{
			get
			{
				lock (m_audioLock)  // we need a lock because of the Playing case where a play needs to be restarted
				{
					return m_internalState;
				}
			}
			set
			{
				// Setting the same state again returns early, so no StateChanged event fires and
				// the audio track is not restarted.
				if (m_internalState == value)
				{
					return;
				}
				
				m_internalState = value;

                if (m_audioDecoderState != null)
				{
					lock (m_audioLock)
					{
	                    if (m_audioTrack != null)
	                    {
	                        if (m_internalState == InternalState.Playing && m_audioTrack.PlayState != PlayState.Playing)
							{
	                            SetAudioTrackVolume(m_volume);
	                            UpdateAudioTrackPlaybackRate();
	                            m_audioTrack.Play();
	                            
	                            m_playStartTime = m_playerClock.Ticks;
	                            m_playStartAudioTrackPosition = AudioTrackPosition;

	                            m_seekToPosition = -1;
	                            m_joggingToPosition = -1;
	                            m_pendingJoggingToPosition = -1;

	                            m_videoBasePosition = AudioPosition;
	                            if (m_videoBasePosition < 0)
									throw new MediaComponentException("State.set: m_videoBasePosition < 0 (with audio)");
	                        }
							else if (m_internalState != InternalState.Playing && m_audioTrack.PlayState == PlayState.Playing)
							{
	                            m_audioTrack.Pause();
	                            SetAudioTrackVolume(0);
									
								m_playStartTime = -1;
								m_playStartAudioTrackPosition = -1;
								m_videoBasePosition = -1;
							}
						}
					}
				}
				else
				{
					lock (m_audioLock)
					{
						if (m_internalState == InternalState.Playing && m_playStartTime < 0)
						{
							m_playStartTime = m_playerClock.Ticks;
							m_playStartAudioTrackPosition = 0;
							m_videoBasePosition = m_videoRendererPosition;
							if (m_videoBasePosition < 0)
								throw new MediaComponentException("State.set: m_videoBasePosition < 0 (no audio)");
	                        
	                        m_seekToPosition = -1;
	                        m_joggingToPosition = -1;
	                        m_pendingJoggingToPosition = -1;
	                    }
						else if (m_internalState != InternalState.Playing && m_playStartTime >= 0)
						{
							m_playStartTime = -1;
							m_playStartAudioTrackPosition = -1;
							m_videoBasePosition = -1;
						}
					}
				}
				
				if (StateChanged != null)
				{
					StateChanged(this, m_internalState);
				}
            }
        }
        
        public Renmevik.Component.Media.FrameRate FrameRate { get { return m_frameRate; }}

        /// <summary>
        /// Sets the source of the player and creates the extraction thread.
        /// </summary>
        public bool SetSource(string url, FrameRate frameRate, SurfaceWrapper surfaceWrapper, IPlayerClock playerClock, Context context)
        {
            if (url == null)
            {
                throw new MediaComponentException("ExtractorMediaPlayer.SetSource: url==null");
            }

            if (State != InternalState.NotInitialized)
            {
                throw new System.InvalidProgramException();
            }

			m_context = context;

            // Three source kinds exist: an in-memory buffer, a remote stream (checked for network
            // first) and a local file. Each one uses a different extractor.
            bool bufferSource = Renmevik.Component.Media.MediaDescriptor.IsBuffer(url);
			if (bufferSource)
			{
				m_isRemoteVideo = false;
	            m_isBufferSource = true;
                m_mediaExtractor = new BufferMediaExtractor();
			}
			else
			{
				m_isRemoteVideo = Renmevik.Component.Media.MediaPathList.IsRemote(url);
	            m_isBufferSource = false;
	            if (m_isRemoteVideo && ! this.IsNetworkAvailable())
	            {
	                var exc = new MediaFailedException(MediaFailedErrorType.NetworkNotAvailable);
	                throw exc;
	            }
	            	                
				var sdkInt = (int)Android.OS.Build.VERSION.SdkInt;

	            m_mediaExtractor = new SystemMediaExtractor (new LogInfoHandler (LogInfo));					
			}
			
            try
            {
            	Renmevik.Component.Media.Logger.LogInfo(string.Format("BEFORE m_mediaExtractor.SetDataSource() ID={0} url={1}", __AAID, url));
                m_mediaExtractor.SetSource(url);
            	Renmevik.Component.Media.Logger.LogInfo(string.Format("AFTER  m_mediaExtractor.SetDataSource() ID={0} url={1}", __AAID, url));
            }
            catch (Exception ex)
            {
                m_mediaExtractor.Release();
                m_mediaExtractor = null;
                LogError("ExtractorMediaPlayer.SetSource failed for {0}with exception {1}", url, ex.Message);
                State = InternalState.InvalidFileError;
                var remote = Renmevik.Component.Media.MediaPathList.IsRemote (url);
                var type = remote ? MediaFailedErrorType.RemoteSourceInvalid : MediaFailedErrorType.LocalSourceInvalid;
                if (ex is Java.IO.IOException)
                	throw new MediaFailedException (type);
                else
                	throw new MediaFailedException (MediaFailedErrorType.LocalSourceInvalid, "SetSource", ex);
            }

			// WaitForMediaReady can be interrupted by InterruptSetSourceIfRequired. A false result
			// releases the extractor and returns false without changing the state.
			var result = m_mediaExtractor.WaitForMediaReady();
			if (! result)
			{
                m_mediaExtractor.Release();
                m_mediaExtractor = null;
				return false;
			}
			
			if (m_mediaExtractor.TrackCount == 0)
			{
                m_mediaExtractor.Release();
                m_mediaExtractor = null;
                LogError("ExtractorMediaPlayer.SetSource m_mediaExtractor.TrackCount == 0 for {0}", url);
                State = InternalState.InvalidFileError;
                throw new MediaFailedException(MediaFailedErrorType.NoTrack, "m_mediaExtractor.TrackCount == 0");
			}
            Renmevik.Component.Media.Logger.LogInfo(string.Format("AFTER m_mediaExtractor.TrackCount={0} ID={1}", m_mediaExtractor.TrackCount, __AAID));

            m_decoderStateMap = new System.Collections.Generic.Dictionary<int, DecoderState>();
            m_surfaceWrapper = surfaceWrapper;
            m_playerClock = playerClock;
            
            if (m_useClock)
            {
	            m_clockThread = new Thread (this.DoClock);
	            m_clockThread.Name = "Clock_" + __AAID.ToString();
	            m_clockTicked = new EventWaitHandle(false, EventResetMode.AutoReset);
	            m_clockExitRequested = new EventWaitHandle(false, EventResetMode.AutoReset);
	            m_clockExitHandled = new EventWaitHandle(false, EventResetMode.AutoReset);
            }

            m_requestPending = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_requestHandled = new EventWaitHandle(false, EventResetMode.AutoReset);

            m_videoFlushRequested = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_videoFlushHandled = new EventWaitHandle(false, EventResetMode.AutoReset);

            m_audioFlushRequested = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_audioFlushHandled = new EventWaitHandle(false, EventResetMode.AutoReset);
            
            m_videoExitRequested = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_videoExitHandled = new EventWaitHandle(false, EventResetMode.AutoReset);

            m_audioExitRequested = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_audioExitHandled = new EventWaitHandle(false, EventResetMode.AutoReset);

            m_extractionExitRequested = new EventWaitHandle(false, EventResetMode.AutoReset);
            m_extractionExitHandled = new EventWaitHandle(false, EventResetMode.AutoReset);


            // Only the extraction thread's thread object is created here. It starts in
            // PrepareAsync, and the audio and video threads are created later by DoExtraction.
            m_waitHandles = new WaitHandle[] { m_requestPending };

            // Backdating both times by one second makes the first connection check run
            // immediately.
            DateTime oneSecondAgo = DateTime.Now - new TimeSpan(0, 0, 1);
            m_lastConnectionCheckTime = oneSecondAgo;
            m_lastConnectionProblemReportTime = oneSecondAgo;
            m_hasReportedConnectionProblem = false;

            m_sourceUrl = url;
            m_frameRate = frameRate;

            m_extractionThread = new Thread (this.DoExtraction);
            m_extractionThread.Name = "Extract_" + __AAID.ToString();
            State = InternalState.Initialized;
            
            return true;
        }

        public void InterruptSetSourceIfRequired()
        {
            if (m_mediaExtractor != null)
            {
                m_mediaExtractor.InterruptWaitForMediaReady();
            }
        }

        public void PrepareAsync()
        {
            if (State == InternalState.NotInitialized ||
                State == InternalState.Preparing ||
                State == InternalState.InvalidFileError ||
                State == InternalState.Destroyed)
            {
                throw new System.InvalidProgramException();
            }

            State = InternalState.Preparing;

            // this cannot throw any exceptions
            if (m_decodingThread != null)
            {
                m_decodingThread.Start();
            }
            else if (m_extractionThread != null)
            {
                m_extractionThread.Start();
            }
            if (m_clockThread != null)
            {
                m_clockThread.Start();
            }
        }

        /// <summary>
        /// Starts or resumes playback. If playback had previously been stopped then
        /// playback will start from the beginning.
        /// </summary>
        public bool Play()
        {
            if (State == InternalState.NotInitialized ||
                State == InternalState.Preparing ||
                State == InternalState.InvalidFileError ||
                State == InternalState.Destroyed)
            {
                return false;
            }

            if (State == InternalState.Playing)
            {
                return true;
            }
            m_pendingPlayPauseState = PlayPauseState.Play;

            return true;
        }

        /// <summary>
        /// Pauses playback.
        /// </summary>
        public bool Pause()
        {
            if (State == InternalState.NotInitialized ||
                State == InternalState.Preparing ||
                State == InternalState.InvalidFileError ||
                State == InternalState.Destroyed)
            {
                return false;
            }

            if (State == InternalState.Paused)
            {
                return true;
            }
            m_pendingPlayPauseState = PlayPauseState.Pause;

            return true;
        }

        /// <summary>
        /// Seeks to specified time position.
        /// <param name="relativePosition">The position relative to the video span in.</param>
        /// </summary>
        public void SeekTo(long relativePosition, PositioningMode positioningMode)
        {
			long videoSpanIn = m_mediaExtractor != null ? m_mediaExtractor.VideoSpanIn : 0;
			long position = relativePosition + videoSpanIn;
			
			// in goto and jog mode, the direction of the goto is derived from the current player position
			int gotoDir = 0;
			// In goto and jog modes, a target equal to the current position is ignored, unless another
			// seek is pending or underway (no frame shown since it was taken), which would land after.
			// Any other target sets the jog direction from its side of the current position.
			long playerPosition = GetPosition(true, false, false);
			if (positioningMode != PositioningMode.Free)
			{
				if (position == playerPosition && m_pendingSeekToPosition < 0 && m_videoRendererPosition >= 0)
				{
					return;
				}
				gotoDir = (position >= playerPosition) ? 1 : -1;
			}
			SeekToPrivate(position, positioningMode, gotoDir, true);
		}

		public void StepFrames(int nFrames, PositioningMode positioningMode)
		{
			if (State == InternalState.NotInitialized ||
					State == InternalState.Preparing ||
					State == InternalState.InvalidFileError ||
					State == InternalState.Destroyed)
			{
				return;
			}

			if (State == InternalState.Playing)
			{
				this.Pause();
			}
			else if (State == InternalState.InSeekingWhilePlaying)
			{
				m_internalState = InternalState.InSeekingWhilePaused;
			}
			
			long actualPosition = 0;
			if (positioningMode == PositioningMode.FrameByFrame && nFrames > 0)
			{
				// A forward frame step counts from the frame actually shown, not from a pending
				// target. This way repeated steps do not run ahead of the renderer.
				actualPosition = GetPosition(false, true, false);
			}
			else
			{
				actualPosition = GetPosition(true, false, false);		
			}
			
            long averageTimePerFrame = this.AverageTimePerFrame;
			nFrames = GetLimitedSteppableFrames(nFrames);
			
			if (nFrames > 0)
			{
				long position = actualPosition + nFrames * averageTimePerFrame;
				SeekToPrivate(position, positioningMode, 1, true);
			}
			else if (nFrames < 0)
			{
				long position = actualPosition + nFrames * averageTimePerFrame;
				SeekToPrivate(position, positioningMode, -1, true);
			}
		}

		/// <summary>
		/// Caps a step count at twice the keyframe interval in frames, with at least 15. For
		/// example, a 2 s keyframe interval at 25 fps gives 100. While jogging speed is limited,
		/// the cap is 2 either way.
		/// </summary>
		public int GetLimitedSteppableFrames(int nFrames)
		{
			long averageTimePerFrame = this.AverageTimePerFrame;
			var result = 2.0 * m_videoKeyFrameInterval / averageTimePerFrame;
            int steppableFrames = (int) result;
            if (steppableFrames < 15)
                steppableFrames = 15;
			if (m_limitJoggingSpeed)
			    steppableFrames = 2;
			
            if (nFrames > 0)
            {
                if (nFrames > steppableFrames)
                {
                    nFrames = steppableFrames;
                }
            }
            else if (nFrames < 0)
            {
                if (nFrames < -steppableFrames)
                {
                    nFrames = -steppableFrames;
                }
            }
            return nFrames;
        }

        // Limit stepping frame as well as its length according to the current position
        public int GetSteppableFrames(int nFrames)
        {
            long currentPosition = GetPosition(true, false, false);
            long duration = this.NativeVideoDuration;
            long averageTimePerFrame = this.AverageTimePerFrame;
            long lastFrameTime = duration - averageTimePerFrame;
            lastFrameTime = VideoPositionHelperBase.RoundVideoPosition(lastFrameTime, averageTimePerFrame, VideoPositionRoundingMode.Floor);
            
            if (nFrames > 0)
            {
                long availableTime = lastFrameTime - currentPosition;
                int availableFrames = (int)((availableTime + averageTimePerFrame / 2) / averageTimePerFrame);
                if (availableFrames < nFrames)
                {
                    return availableFrames;
                }
                return nFrames;
            }
            else if (nFrames < 0)
            {
                int availableFrames = (int)((currentPosition + averageTimePerFrame / 2) / averageTimePerFrame);
                if (availableFrames < -nFrames)
                {
                    return -availableFrames;
                }
                return nFrames;
            }

            return 0;
        }

		public long TheoreticalPosition { get { return m_theoreticalPosition; } }
        public long VideoRendererPosition { get { return m_videoRendererPosition; } }
        public long UncorrectedVideoRendererPosition { get { return m_uncorrectedVideoRendererPosition; } }
		public int JoggingDir { get { return m_joggingDir; } }

		public void BeginJogging(int joggingDir, PositioningMode positioningMode)
		{
			if (joggingDir == 0)
				throw new ArgumentException();
			
			if (joggingDir > 0)
				joggingDir = 1;
			else if (joggingDir < 0)
				joggingDir = -1;

			// A direction reversal drops the old jog target and cancels a pending end of jogging.
			if (joggingDir != m_joggingDir && m_joggingDir != 0)
			{
				m_joggingToPosition = -1;
				m_endJoggingTimer.Cancel();
			}

			m_joggingDir = joggingDir;
			m_positioningMode = positioningMode;
		}
		
		/// <summary>
		/// Ends jogging once the timer's request is the latest one. If the settled position lies
		/// outside the rendered frame, or too far past it, or forceSeek is set, a free seek to that
		/// position is made instead. Otherwise jogging stops only after a frame has been rendered.
		/// </summary>
		private void EndJogging(long requestId, bool forceSeek)
		{
			// An older request ID means a newer step arrived after this timer was armed, so the
			// timer is rearmed instead.
			if (requestId < m_endJoggingRequestId)
				{
					// The jogging timer is running, but it is not supposed to actually end jogging yet.
					StartEndJoggingTimer();
					return;
				}
			
				// A seek still pending is where the player goes (the position of before it is no target).
				long pendingSeekToPosition = m_pendingSeekToPosition;
				long playerPosition = pendingSeekToPosition >= 0 ? pendingSeekToPosition : GetPosition(true, false, false);
				
				long videoRendererPosition = m_videoRendererPosition;
				long videoRendererPositionSampleStart = m_videoRendererPositionSampleStart;
				long videoRendererPositionSampleEnd = m_videoRendererPositionSampleEnd;
                // No frame is shown yet, which happens after a seek to a keyframe that was not
                // rendered. A range is built around the first released sample, as if it were about
                // to render. If nothing was released either, the check is retried later.
                if (videoRendererPosition < 0)
				{
					if (this.m_firstReleasedVideoSampleTime < 0)
					{
						StartEndJoggingTimer();
						return;
					}
					videoRendererPosition = m_firstReleasedVideoSampleTime;
					// This can occur if the previous key sample was seeked to but not rendered. We simulate a video renderer position as if that sample were about to be rendered
                    long sampleDuration = this.AverageTimePerFrame;
					videoRendererPositionSampleStart = videoRendererPosition - sampleDuration/2 + 100; // +100 to avoid rounding errors
					videoRendererPositionSampleEnd = videoRendererPosition + sampleDuration;
				}
				
				// if the player position is out of the rendered sample bounds, a real seek is required.
				bool found = false;

				var playerToPosition = playerPosition;
				if (m_joggingDir != 0 && playerToPosition >= 0 && playerToPosition < videoRendererPositionSampleStart)
				{
                    found = true;
					// in this case, we should adjust the start time to prepare the next jogging step
					m_joggingToPosition = -1;
				}
				else if (m_joggingDir != 0 && playerToPosition >= 0 && playerToPosition >= videoRendererPosition + m_potentialVideoKeyFrameInterval)
				{
                    found = true;
					// in this case, we should adjust the start time to prepare the next jogging step
					m_joggingToPosition = -1;
				}
				
				if (forceSeek)
				{
					found = true;
				}
			
			if (found)
			{
				this.m_endJoggingTimer.Cancel();
				SeekToPrivate (playerPosition, PositioningMode.Free, 0, false);
			}
			else
			{
				if (m_hasRenderedAtLeastOneVideoSample)
				{
					var oldState = State;
					// Ending a forward jog while not playing asks the audio thread to refill the
					// track from the new position.
					if (m_joggingDir > 0 && oldState != InternalState.Playing && oldState != InternalState.InSeekingWhilePlaying)
						m_mustFillAudioTrack = true;
					// A jog ending on the last frame ends playback there, as rendering it out of a jog does.
					bool endsOnLastFrame = m_joggingDir != 0 && IsOnLastVideoFrame;
					
			    	m_lastJoggingDir = m_joggingDir;
			    	m_joggingDir = 0;
					m_joggingToPosition = -1;
					m_positioningMode = PositioningMode.Free;
					if (PositioningModeChanged != null)
					{
						PositioningModeChanged (this, null);
					}
					if (endsOnLastFrame)
					{
						State = InternalState.Paused;
						if (EndOfStreamReached != null)
						{
							EndOfStreamReached (this, new EventArgs());
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Ends jogging on the dispatcher thread.
		/// </summary>
		private void DispatchEndJogging(bool forceSeek)
		{
			// long.MaxValue never falls below the current request ID, so this call is never
			// deferred by the timer check.
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => EndJogging(long.MaxValue, forceSeek)));
		}
		
        /// <summary>
        /// Each call bumps the request ID, so only the newest timer, firing 100 ms after the last
        /// step, can end jogging.
        /// </summary>
        void StartEndJoggingTimer()
        {
        	m_endJoggingRequestId++;
        	var requestId = m_endJoggingRequestId;
          
          m_endJoggingTimer.TimedInvoke(100, new Action(() => EndJogging(requestId, false)));
        }
        
		/// <summary>
		/// Check that the jog to position is reached even when no OnDecodeReady is reached any more
		/// </summary>
        private void StartPendingJoggingToPositionTimer()
        {
        	CancelPendingJoggingToPositionTimer();
			m_checkPendingJoggingToPositionTimer = new Renmevik.Common.IntervalDispatcherTimer (100, new Action(this.CheckPendingJoggingToPosition));
        }
        
        private void CancelPendingJoggingToPositionTimer()
        {
        	if (m_checkPendingJoggingToPositionTimer != null)
        	{
        		m_checkPendingJoggingToPositionTimer.Cancel();
        		m_checkPendingJoggingToPositionTimer = null;
        	}
        }

        private void CheckPendingJoggingToPosition()
        {
            if (m_joggingDir == 0)
            {
				m_pendingJoggingToPosition = -1;
                CancelPendingJoggingToPositionTimer();
				return;
            }

            if (m_pendingJoggingToPosition >= 0 && m_hasRenderedAtLeastOneVideoSample)
            {
                m_joggingToPosition = m_pendingJoggingToPosition;
                m_pendingJoggingToPosition = -1;
                CancelPendingJoggingToPositionTimer();
            }
        }

		/// <summary>
		/// Clamps the target to between 0 and one frame before the duration. When jogging forward
		/// or backward within the already decoded range, only the targets move and the decoders
		/// keep running. Any other case posts a seek for the extraction thread, which flushes and
		/// seeks. Calls before preparation or after an error are ignored.
		/// </summary>
		void SeekToPrivate(long position2, PositioningMode positioningMode, int joggingDir, bool handleJoggingMode)
		{
            if (State == InternalState.NotInitialized ||
                State == InternalState.Preparing ||
                State == InternalState.InvalidFileError ||
                State == InternalState.Destroyed)
            {
                return;
            }
                    	
                    	m_tempSeekToPosition = position2;
            if (handleJoggingMode)
            {
                if (positioningMode == PositioningMode.Free)
                {
                    this.EndJogging(long.MaxValue, false);
                }
                else
                {
                    this.BeginJogging(joggingDir, positioningMode);
                }
            }
			
			// correct position within bounds[0, maxPosition];
			var position = position2;
			long duration = this.NativeVideoDuration;
            long averageTimePerFrame = this.AverageTimePerFrame;
            long maxPosition = duration - averageTimePerFrame;

			if (position < 0)
            {
                position = 0;
            }
            else if (position > maxPosition)
            {
                position = maxPosition;
            }

            m_theoreticalPosition = position;
			m_tempSeekToPosition = position;
            if (m_joggingDir > 0)
            {
                // Forward jog while paused with no seek pending, inside the span from the last released
                // frame up to the next expected keyframe: decoding simply continues forward.
                if (m_internalState != InternalState.Playing && m_internalState != InternalState.InSeekingWhilePlaying && m_pendingSeekToPosition < 0 &&
                        m_firstReleasedVideoSampleTime >= 0 && m_lastReleasedVideoSampleTime >= 0 &&
                        position >= m_lastReleasedVideoSampleTime && position < m_firstReleasedVideoSampleTime + m_potentialVideoKeyFrameInterval)
                {
                    // jog in the current position range from a I-frame to the next I-frame -> no flush required
                    m_seekToPosition = position;
                    m_tempSeekToPosition = -1;
                    m_joggingToPosition = position;
                    m_pendingJoggingToPosition = -1;
                    CancelPendingJoggingToPositionTimer();
                    StartEndJoggingTimer();
                    return;
                }
                // The threshold comes from the extractor and depends on whether the source is
                // remote. With limited speed in frame mode, it rises to 1000 steps, so single
                // steps almost never flush.
                long stepsBeforeHeavyStep = m_mediaExtractor.GetThresholdSteps(m_isRemoteVideo);
                if (positioningMode == PositioningMode.FrameByFrame && m_limitJoggingSpeed)
                    stepsBeforeHeavyStep = 1000;
                long maxDistance = stepsBeforeHeavyStep * this.AverageTimePerFrame;
                if (m_internalState != InternalState.Playing && m_internalState != InternalState.InSeekingWhilePlaying && m_pendingSeekToPosition < 0 &&
                        m_lastReleasedVideoSampleTime >= 0 && position >= m_lastReleasedVideoSampleTime && position < m_lastReleasedVideoSampleTime + maxDistance)
                {
                    // jog close to the last position -> no flush required, therefore faster
                    m_seekToPosition = position;
                    m_tempSeekToPosition = -1;
                    m_joggingToPosition = position;
                    m_pendingJoggingToPosition = -1;
                    CancelPendingJoggingToPositionTimer();
                    StartEndJoggingTimer();
                    return;
                }
                // Nothing has rendered since the last flush, so a seek is already underway. Only
                // the target moves, and a second flush is not started, once that seek has set its
                // target (a seek still pending or being flushed sets its own over it later).
                if (!m_hasRenderedAtLeastOneVideoSample && m_seekToPosition >= 0 && m_pendingSeekToPosition < 0)
                {
                    m_seekToPosition = position;
                    m_tempSeekToPosition = -1;
                    m_joggingToPosition = position;
                    StartEndJoggingTimer();
                    return;
                }
            }
            else if (m_joggingDir < 0)
            {
                // A backward jog to the target already set stops jogging without seeking.
                if (position == m_joggingToPosition)
                {
                    m_tempSeekToPosition = -1;
					m_joggingDir = 0;
					m_joggingToPosition = -1;
                    return;
                }

                // Not while playing, as forward: the frame last released is then no start to decode from
                // (a seek being flushed has not cleared it yet); nor while a seek is pending, which would land after.
                if (m_internalState != InternalState.Playing && m_internalState != InternalState.InSeekingWhilePlaying && m_lastReleasedVideoSampleTime >= 0 && m_pendingSeekToPosition < 0 &&
                        position >= m_lastReleasedVideoSampleTime && position < m_lastReleasedVideoSampleTime + m_potentialVideoKeyFrameInterval)
                {
                    // jog-by-step close to the last position -> no flush required, therefore faster
                    m_seekToPosition = position;
                    m_tempSeekToPosition = -1;
                    m_joggingToPosition = position;
                    m_pendingJoggingToPosition = -1;
                    CancelPendingJoggingToPositionTimer();
                    StartEndJoggingTimer();
                    return;
                }
                // Only the target of the seek underway moves, as forward. Not while playing: the frame its
                // key frame gives is shown and played on from, which a target before that never comes to.
                if (m_internalState != InternalState.Playing && m_internalState != InternalState.InSeekingWhilePlaying &&
                        !m_hasRenderedAtLeastOneVideoSample && m_seekToPosition >= 0 && m_pendingSeekToPosition < 0)
                {
                    m_seekToPosition = position;
                    m_tempSeekToPosition = -1;
                    m_joggingToPosition = position;
                    StartEndJoggingTimer();
                    return;
                }
            }

            m_joggingToPosition = -1;
            m_pendingJoggingToPosition = -1;
 
            // The same free target twice in a row is ignored, which avoids a repeated flush.
            if (m_joggingDir == 0 && position == m_seekToPosition)
            {
                // avoid seeking twice to the same position
                m_tempSeekToPosition = -1;
                return;
            }

			
			// Only the newest request is kept. A later call before the extraction thread runs
			// replaces it.
			lock (m_seekToLock)
			{
			     // make the request now, the actual seek operation is performed by the extraction thread in HandleSeekRequest.
			     m_pendingSeekToPosition = position;
			     m_pendingSeekToJoggingDir = m_joggingDir;
			}
        }

        /// <summary>
        /// Specifies the audio stream volume.
        /// </summary>
        /// <param name="volume">1 = max volume, 0 = no volume</param>
        public void SetVolume(float volume)
        {
        	lock (m_audioLock)
        	{
				// Volume is binary: any positive value unmutes to full volume, and 0 or less
				// mutes.
				if (volume > 0)
				{
				    volume = 1;
				} else {
				    volume = 0;
				}
		        
				m_volume = volume;
				if (m_audioTrack != null)
				{
				    if (State == InternalState.Playing)
					{
					    SetAudioTrackVolume(m_volume);
					}
					else
					{
					    SetAudioTrackVolume(0);
					}
				}
        	}
        }

		public void Reset()
		{
            if (State == InternalState.NotInitialized)
            {
                return;
            }
            
            if (State == InternalState.InvalidFileError)
            {
                m_internalState = InternalState.NotInitialized;
                return;
            }
            
            // Shutdown order: the extraction thread exits first, so that no new seek or flush
            // reaches the decoders. Then the clock thread exits, then audio and video. Only after
            // that are the extractor and handles released. The waits have no timeout, so a stuck
            // thread blocks Reset.
            m_mediaExtractor.RequestExit();

            // Current state could be Initialized, Preparing, Prepared, Playing, Paused
            m_extractionExitRequested.Set();
            if (m_extractionThread == null || (m_extractionThread.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
            {
                m_extractionExitHandled.WaitOne();
            }

            if (m_clockThread != null)
            {
                m_clockExitRequested.Set ();
                m_clockExitHandled.WaitOne ();
            }

			// The texture event is set before waiting, so that a video thread blocked in
			// RenderVideoAndReleaseOutputBuffer can get to its exit check.
			if (m_audioThread != null && m_videoThread != null)
			{
	            m_videoExitRequested.Set();
	            m_audioExitRequested.Set();
				// signal the texture event so that the video thread never gets stuck waiting for the renderer
				if (m_surfaceWrapper != null && m_surfaceWrapper.TextureUpdatedEvent != null)
				{
					m_surfaceWrapper.TextureUpdatedEvent.Set();
				}
	            WaitHandle[] waitHandles = new WaitHandle[] { m_audioExitHandled, m_videoExitHandled };
	            WaitHandle.WaitAll(waitHandles);

			}
            else if (m_videoThread != null)
			{
	            m_videoExitRequested.Set();
				// signal the texture event so that the video thread never gets stuck waiting for the renderer
				if (m_surfaceWrapper != null && m_surfaceWrapper.TextureUpdatedEvent != null)
				{
					m_surfaceWrapper.TextureUpdatedEvent.Set();
				}
				
				m_videoExitHandled.WaitOne();
			}
			else if (m_audioThread != null) 
			{
				m_audioExitRequested.Set();
				m_audioExitHandled.WaitOne();
            }
			else
			{
                // at least the decoders need to be reset
                if (m_videoDecoderState != null)
                {
                    m_videoDecoderState.Reset(false);
                }
                if (m_audioDecoderState != null)
                {
                    m_audioDecoderState.Reset(false);
                }
			}

            m_mediaExtractor.Release();
            m_mediaExtractor = null;
            m_surfaceWrapper = null;
            
            m_decodingThread = null;
            m_clockThread = null;
            m_audioThread = null;
            m_videoThread = null;
            m_extractionThread = null;
            
            m_requestPending = null;
            m_requestHandled = null;
            m_clockTicked = null;
            m_clockExitRequested = null;
            m_clockExitHandled = null;

            m_videoFlushRequested = null;
            m_videoFlushHandled = null;
            
            m_audioFlushRequested = null;
            m_audioFlushHandled = null;

            m_videoExitRequested = null;
            m_videoExitHandled = null;
            
            m_audioExitRequested = null;
            m_audioExitHandled = null;
            
            m_extractionExitRequested = null;
            m_extractionExitHandled = null;
            
            m_waitHandles = null;
            
            m_decoderStateMap.Clear();

            m_pendingSeekToPosition = -1;
            m_tempSeekToPosition = -1;
			m_pendingPlayPauseState = PlayPauseState.None;
			m_pendingSeekToJoggingDir = 0;
            m_duration = 0;
            m_videoDuration = 0;
            m_audioDuration = 0;

			m_videoRendererPosition = -1;
	        m_uncorrectedVideoRendererPosition = -1;
			m_videoRendererPositionSampleStart = -1;
			m_videoRendererPositionSampleEnd = -1;
			m_firstReleasedVideoSampleTime = -1;
			m_lastReleasedVideoSampleTime = -1;
			m_seekToPosition = -1;
			m_joggingToPosition = -1;
			m_pendingJoggingToPosition = -1;
            m_joggingDir = 0;
			m_extractorPosition = -1;

            m_audioBasePosition = -1;
			m_spanInAudioBasePosition = -1;
            m_videoBasePosition = -1;
			m_maxAudioTrackWrittenPosition = -1;
			m_playStartAudioTrackPosition = -1;

            m_totalAudioBytesWritten = -1;
			m_totalSilenceBytesWrittenAfterAudioLastSampleReached = -1;

			m_frameRate = new Renmevik.Component.Media.FrameRate(0, 0);
			m_videoWidth = 0;
			m_videoHeight = 0;

            m_audioByteBufferPool.Clear();

			m_errorState = ExtractorMediaPlayer.ErrorState.NoError;
			m_error = null;

            State = InternalState.NotInitialized;
        }
        
        /// <summary>
        /// Resets the player if required and sets it in Destroyed state.
        /// </summary>
        public void Destroy()
        {
            if (State != InternalState.NotInitialized)
            {
                Reset();
            }

            State = InternalState.Destroyed;
        }

		#region IMediaPlayerAsync Members

		public string SourceUrl { get { return m_sourceUrl; } }
        public double DownloadProgress
        {
            get
            {
                var extractor = m_mediaExtractor;
                if (extractor == null)
                    return 0.0;

                try
                {
                    double progress = extractor.GetDownloadProgress(Duration);
                    return progress;
                }
                catch (Exception)
                {
                    return 0.0;
                }
            }
        }
        public double DownloadProgressOffset { get { return 0; } }

        public long Position
        {
            get
            {
                long videoSpanIn = m_mediaExtractor != null ? m_mediaExtractor.VideoSpanIn : 0;
                long nativePosition = this.NativePosition;
                long position = nativePosition - videoSpanIn;
                if (position < 0)
                    position = 0;
                return position;
            }
        }
        /// <summary>
        /// The priority order is: pending seek, pending jog, jog target, seek target (only when not
        /// playing, clamped to the last sample after end of stream), step target, renderer
        /// position. A requested position therefore shows at once, before any frame at it is
        /// decoded.
        /// </summary>
        private long NativePosition
        {
            get
            {
                var state = State;
            	var stepToPosition = m_stepToPosition;
            	var videoRendererPosition = m_videoRendererPosition;
            	var tempSeekToPosition = m_tempSeekToPosition;
            	var seekToPosition = m_seekToPosition;
            	var joggingToPosition = m_joggingToPosition;
            	var pendingJoggingToPosition = m_pendingJoggingToPosition;
            	var pendingSeekToPosition = m_pendingSeekToPosition;

            	if (pendingSeekToPosition >= 0)
                {
                    return pendingSeekToPosition;
                }
                if (pendingJoggingToPosition >= 0)
                {
                    return pendingJoggingToPosition;
                }
            	if (joggingToPosition >= 0)
                {
                    return joggingToPosition;
                }
                if (state != InternalState.Playing && seekToPosition >= 0)
                {
                    // Clamp seek position to the last video sample once the end of the stream has been reached
                    if (m_videoDecoderState != null)
                    {
                        bool isEosReached;
                        long maxSampleTime;
                        m_videoDecoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
                        if (isEosReached && seekToPosition > maxSampleTime)
                        {
                            return maxSampleTime;
                        }
                    }
                    return seekToPosition;
                }
                if (stepToPosition >= 0)
                {
                    return stepToPosition;
                }
                if (videoRendererPosition >= 0)
                {
                    return videoRendererPosition;
                }
                if (seekToPosition >= 0)
                {
                    return seekToPosition;
                }
            	if (tempSeekToPosition >= 0)
	            {
                    return tempSeekToPosition;
	            }

                return 0;
            }
        }
        
        /// <summary>
        /// Clamps the position to the last frame. After end of stream, the last decoded sample is
        /// the limit. Otherwise it is the last frame-grid position, shifted by the last frame's
        /// offset from the grid, so that off-grid streams still reach their final frame.
        /// </summary>
        private long GetPosition(bool considerPendingJoggingToPosition, bool considerVideoRendererPosition, bool considerPlayerClock)
        {
            long position = GetPosition2(considerPendingJoggingToPosition, considerVideoRendererPosition, considerPlayerClock);
            long duration = this.NativeVideoDuration;
            long averageTimePerFrame = this.AverageTimePerFrame;
            long trackBarPosition = position;
            long maxPosition = duration - averageTimePerFrame;
            maxPosition = VideoPositionHelperBase.RoundVideoPosition(maxPosition, averageTimePerFrame, VideoPositionRoundingMode.Floor);

            bool streamLimitApplied = false;
            long maxSampleTime = -1;
            if (m_videoDecoderState != null)
            {
                bool isEosReached;
                m_videoDecoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
                if (isEosReached && maxSampleTime >= 0)
                {
                    streamLimitApplied = true;
                }
            }

            if (streamLimitApplied && position > maxSampleTime)
            {
                trackBarPosition = maxSampleTime;
            }
            else if (trackBarPosition > maxPosition)
            {
                // Keep the offset of the last released sample relative to the frame grid.
                if (m_lastReleasedVideoSampleTime >= 0)
                {
                    long sampleTime = VideoPositionHelperBase.RoundVideoPosition(m_lastReleasedVideoSampleTime, averageTimePerFrame, VideoPositionRoundingMode.Floor);
                    long deltaTime = m_lastReleasedVideoSampleTime - sampleTime;
                    maxPosition += deltaTime;
                }
                trackBarPosition = maxPosition;
            }

            return trackBarPosition;
        }
        /// <summary>
        /// While playing, the position comes from the clock or audio. Otherwise, requested targets
        /// come before the rendered frame, unless the flags ask for the pending jog or the shown
        /// frame first. When nothing is set, the audio position is used, or 0 without audio.
        /// </summary>
        private long GetPosition2(bool considerPendingJoggingToPosition, bool considerVideoRendererPosition, bool considerPlayerClock)
        {
            if (State == InternalState.Playing)
            {
                var playing = GetPlayingPosition(considerPlayerClock);
                return playing;
            }
            
            long joggingToPosition = m_joggingToPosition;
            long stepToPosition = m_stepToPosition;
            long videoRendererPosition = m_videoRendererPosition;
            long uncorrectedVideoRendererPosition = m_uncorrectedVideoRendererPosition;
            long seekToPosition = m_seekToPosition;
            
            if (considerPendingJoggingToPosition)
            {
                long pendingJoggingToPosition = m_pendingJoggingToPosition;
                if (pendingJoggingToPosition >= 0)
                {
                    return pendingJoggingToPosition;
                }
            }
            if (considerVideoRendererPosition)
            {
                if (uncorrectedVideoRendererPosition >= 0)
                {
                    return uncorrectedVideoRendererPosition;
                }
                else if (videoRendererPosition >= 0)
                {
                    return videoRendererPosition;
                }
            }
            if (joggingToPosition >= 0)
            {
                return joggingToPosition;
            }
            if (stepToPosition >= 0)
            {
                return stepToPosition;
            }
            if (seekToPosition >= 0)
            {
                return seekToPosition;
            }
            if (m_audioDecoderState == null)
            {
                if (m_videoRendererPosition >= 0)
                {
                    return m_videoRendererPosition;
                }
                return 0;
            }
            else
            {
                return AudioPosition;
            }
        }

	    // The playing position is the video base position plus the time elapsed since playback started
	    // (scaled by the playback rate), or the audio position if the player clock is not used.
		private long GetPlayingPosition(bool considerPlayerClock)
		{
			if (m_audioDecoderState != null)
			{
				lock (m_audioLock)
				{
					var playStartTime = m_playStartTime;
					var videoBasePosition = m_videoBasePosition;
					if (playStartTime >= 0 && videoBasePosition >= 0)
					{
						if (considerPlayerClock)
						{
							// A negative composition time means the clock is not ready. The audio
							// position is then used instead.
							var currentTime = m_playerClock.CompositionTimeTicks;
							if (currentTime >= 0)
							{
								var deltaTime = currentTime - playStartTime;
								// Elapsed clock time is scaled by the playback rate. For example,
								// 2 s at rate 0.5 adds 1 s to the base position.
								var result = videoBasePosition + (long)(deltaTime * m_playbackRate);
								return result;
							}
						}
					}
					
					return AudioPosition;
				}
			}
			else
			{
				lock (m_audioLock)
				{
					var playStartTime = m_playStartTime;
					var videoBasePosition = m_videoBasePosition;
					if (playStartTime >= 0 && videoBasePosition >= 0)
					{
						long currentTime = m_playerClock.Ticks;
						long deltaTime = currentTime - playStartTime;
						
						deltaTime = (long)(deltaTime * m_playbackRate); // take care of the playback speed
						deltaTime += videoBasePosition;

						return deltaTime;
					}
			        try
			        {
			            throw new MediaComponentException ("GetPlayingPosition: !(playStartTime >= 0 && videoBasePosition >= 0) (no audio)");
			        }
			        catch (Exception)
			        {
			        }
                    return 0;
				}
			}
		}

		private long AudioPosition
		{
			get
			{
				lock (m_audioLock)
				{
					long position = this.AudioTrackPosition;
					var audioBasePosition = m_audioBasePosition;
					var spanInAudioBasePosition = m_spanInAudioBasePosition;
					// The track's head counts from the last flush. The first written sample's time
					// gives it an absolute position, or the span-in base is used before any sample
					// is written.
					if (audioBasePosition >= 0)
					{
						position += audioBasePosition;
					}
					else if (spanInAudioBasePosition >= 0)
					{
						position += spanInAudioBasePosition;
					}
					return position;
				}
			}
		}

        /// <summary>
        /// The actual position in the audiotrack.
        /// The position is relative to the last flush.
        /// </summary>
		private long AudioTrackPosition
		{
			get
			{
				lock (m_audioLock)
				{
					if (m_audioTrack != null && m_audioTrack.State == AudioTrackState.Initialized)
					{
						double positionInSeconds = 0;
						var playbackHeadPosition = m_audioTrack.PlaybackHeadPosition;
						if (m_audioTrack.SampleRate > 0)
						{
							// Frames played divided by the sample rate. For example, 88,200 frames
							// at 44,100 Hz is 2 s.
							positionInSeconds = (double)playbackHeadPosition / (double)m_audioTrack.SampleRate;
						}
						long result = TimeConversion.SecondsToReferenceTime (positionInSeconds);
                		return result;
                	}
					return 0;
				}
			}
		}
		
		public long Duration
        {
		    get
		    {
		        long videoDuration = this.VideoDuration;
		        if (videoDuration > 0)
				{
					return videoDuration;
				}
		        long audioDuration = this.AudioDuration;
		        if (audioDuration > 0)
				{
					return audioDuration;
				}
		        return 0;
		    }
		}
       
        private long NativeVideoDuration
        {
            get
            {
                if (m_mediaExtractor == null)
                {
                    return 0;
                }
                if (m_mediaExtractor.HasVariableDuration)
                {
                    var duration = m_mediaExtractor.NativeVideoDuration;
                    return duration;
                }
				return m_videoDuration;
            }
        }
        
        private long VideoDuration
        {
            get
            {
                if (m_mediaExtractor == null)
                {
                    return 0;
                }
                if (m_mediaExtractor.HasVariableDuration)
                {
                    var duration = m_mediaExtractor.VideoSpanDuration;
                    return duration;
                }
				return m_videoDuration;
            }
        }

        private long AudioDuration
        {
            get
            {
                if (m_mediaExtractor == null)
                {
                    return 0;
                }
                if (m_mediaExtractor.HasVariableDuration)
                {
                    var duration = m_mediaExtractor.AudioSpanDuration;
                    return duration;
                }
				return m_audioDuration;
            }
        }

        public bool HasVariableDuration
        {
            get { return m_mediaExtractor == null ? false : m_mediaExtractor.HasVariableDuration; }
        }

        public int VideoWidth
        {
            get
            {
                if (State == InternalState.NotInitialized || State ==InternalState.Initialized || State == InternalState.Preparing)
                {
                    return 0;
                }
                return m_videoWidth;
            }
        }

        public int VideoHeight
        {
            get
            {
                if (State == InternalState.NotInitialized || State ==InternalState.Initialized || State == InternalState.Preparing)
                {
                    return 0;
                }
                return m_videoHeight;
            }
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
				// The volume is applied again for the new rate, and any rate other than 1 mutes
				// the track.
				SetAudioTrackVolume(m_audioTrackVolume); // Restore the volume because setting the playback rate resets the volume.
				UpdateAudioTrackPlaybackRate();

                // Rebasing the play start on a rate change stops the position from jumping,
                // because the elapsed time before the change was scaled by the old rate.
                if (m_playerClock != null && m_playerClock.UpdateVideoBasePositionWhenSwitchingPlaybackRate)
                {
                    if (m_audioDecoderState != null)
				    {
                        // Update the PlayStartTime and videoBasePosition to appropriate positions
                        // Otherwise, the playhead position keeps jumping when the playback rate switches
                        lock (m_audioLock)
				        {
                            if (m_audioTrack != null && m_internalState == InternalState.Playing && m_audioTrack.PlayState == PlayState.Playing)
						    {
                                m_playStartTime = m_playerClock.Ticks;
                                m_playStartAudioTrackPosition = AudioTrackPosition;
                                m_videoBasePosition = AudioPosition;
                            }
                        }
                    }
                    else
                    {
                        lock (m_audioLock)
				        {
				            if (m_internalState == InternalState.Playing && m_playStartTime >= 0)
						    {
						        m_playStartTime = m_playerClock.Ticks;
						        m_playStartAudioTrackPosition = 0;
						        m_videoBasePosition = m_videoRendererPosition;
						    }
                        }
                    }
                }
			}
		}

		private bool IsOnLastVideoFrame
		{
		    get
            {
                if (m_videoDecoderState != null)
                {
                    bool isEosReached;
                    long maxSampleTime;
                    m_videoDecoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
                    if (isEosReached)
                    {
                        if (m_videoRendererPosition == maxSampleTime)
                        {
                            return true;
                        }
                    }
                }
                return false;
		    }
		}
        #endregion
        
        private void HandlePendingRequest()
        {
        	// apply a pending play or pause request
            if (m_pendingPlayPauseState == PlayPauseState.Play)
			{
			    if (m_videoRendererPosition >= 0)
                {
                    // The variable name is inverted: this is true when the last frame is not being
                    // shown. Play is then ignored on the final frame, but the request is still
                    // cleared.
                    bool isEosReached = !IsOnLastVideoFrame;
                    if (isEosReached)
	                {
	                    if (State == InternalState.InSeekingWhilePaused || State == InternalState.InSeekingWhilePlaying)
	                    {
	                        State = InternalState.InSeekingWhilePlaying;
	                    }
	                    else
	                    {
	                        State = InternalState.Playing;
	                    }                        
	                }   
                }
				else
				{
					LogInfo("*********************** HandlePendingRequest m_videoRendererPosition < 0, setting this.State = InternalState.InSeekingWhilePlaying");
                    State = InternalState.InSeekingWhilePlaying;
                }
                
				m_pendingPlayPauseState = PlayPauseState.None;
			}
			else if (m_pendingPlayPauseState == PlayPauseState.Pause)
			{
                if (State == InternalState.InSeekingWhilePaused || State == InternalState.InSeekingWhilePlaying)
                {
                    State = InternalState.InSeekingWhilePaused;
                }
                else
                {
                    State = InternalState.Paused;
                }
				m_pendingPlayPauseState = PlayPauseState.None;
			}

            HandleSeekRequest();
		}

		/// <summary>
		/// Runs on the extraction thread. Takes the pending seek, clears positions, makes the audio
		/// and video threads flush their decoders (waiting for both), then seeks the extractor to
		/// the sync sample before the target. The seek stays pending until a first frame has
		/// rendered since preparation.
		/// </summary>
		private void HandleSeekRequest()
		{
			long pendingSeekToPosition;
			int pendingSeekToJoggingDir;
			lock (m_seekToLock)
			{
				if (m_pendingSeekToPosition < 0)
				{
					return;
				}

				// If audio and video decoder state are not ready yet,
				// keep the seek request in m_pendingSeekToPosition.
				// The seek will be handled later.
	            if (!m_hasRenderedAtLeastOneVideoSampleSinceInit)
	            {
	                return;
	            }

				pendingSeekToPosition = m_pendingSeekToPosition;
				pendingSeekToJoggingDir = m_pendingSeekToJoggingDir;
			}

            bool refreshed = false;
            
			m_audioBasePosition = -1;
			m_extractorPosition = -1;
			m_maxAudioTrackWrittenPosition = -1;
			// The frame shown is cleared by the video thread's flush: cleared here, the video thread could
			// find it gone between its check and its setting Playing, which then failed the media.
            m_uncorrectedVideoRendererPosition = -1;
			m_videoRendererPositionSampleStart = -1;
			m_videoRendererPositionSampleEnd = -1;
			// The frames and target of before are no start for a later move's no-flush step now.
			m_firstReleasedVideoSampleTime = -1;
			m_lastReleasedVideoSampleTime = -1;
			m_seekToPosition = -1;
            m_stepToPosition = -1;

            // Reset the progress in order not to allow "getDownloadProgress()"
            // to return invalid result (as we may have consumed unread data
            // due to a seek)
            m_mediaExtractor.ResetDownloadProgress();

			// Do the flush on both audio and video decoders
            if (m_videoDecoderState != null && m_audioDecoderState != null)
            {
                m_audioFlushRequested.Set();
				m_hasVideoReallyFlushed = false;
 	            m_videoFlushRequested.Set();

	            // WaitAll has no timeout: each decoding thread must reach a flush check before the
	            // seek can go on.
	            var waitHandles = new WaitHandle[] {m_audioFlushHandled, m_videoFlushHandled};
	            WaitHandle.WaitAll (waitHandles);
            	refreshed = m_hasVideoReallyFlushed;
            }
			else if (m_audioDecoderState != null)
			{
                m_audioFlushRequested.Set();
                m_audioFlushHandled.WaitOne();
				refreshed = true;
			}
			else if (m_videoDecoderState != null)
			{
				m_hasVideoReallyFlushed = false;
                m_videoFlushRequested.Set();
                m_videoFlushHandled.WaitOne();
            	refreshed = m_hasVideoReallyFlushed;
			}
          

            m_seekToPosition = pendingSeekToPosition;
			// The request is pending until its target is set: the position shows it while the decoders
			// flush, and a newer one asked for meanwhile stays pending.
			lock (m_seekToLock)
			{
				if (m_pendingSeekToPosition == pendingSeekToPosition)
					m_pendingSeekToPosition = -1;
			}
            
            var oldState = State;
            if (oldState == InternalState.Playing)
            {
                State = InternalState.InSeekingWhilePlaying;
            }
            else if (oldState == InternalState.Paused)
            {
                State = InternalState.InSeekingWhilePaused;
            }
		    
			if (refreshed)
		    {
                // A remote source with no network gets no extractor seek. The error is reported at
                // most once every 20 s.
                if (m_isRemoteVideo && !IsNetworkAvailable())
                {
                	// No network -> for the moment just set position to -1;
                	m_seekToPosition = -1;

                    DateTime now = DateTime.Now;
                    if (!m_hasReportedConnectionProblem || (now - m_lastConnectionProblemReportTime).TotalSeconds > 20)
                    {
	                    ReportError(this, new MediaFailedException(MediaFailedErrorType.NetworkConnectionLost));
	                    m_hasReportedConnectionProblem = true;
	                    m_lastConnectionProblemReportTime = now;
                    }
                    return;
        		}

                m_extractorSeekToPosition = pendingSeekToPosition;
                m_isSeeking = true;
                var seekMode = SeekMode.AbsolutePrevSync;
                m_mediaExtractor.SeekTo (pendingSeekToPosition, seekMode);
                m_isSeeking = false;

                m_lastSeekToPosition = pendingSeekToPosition;

		        return;
		    }
		    throw new NotImplementedException("this should never happen anymore, since we have removed the logic from the VideoFlush method");
		}

		/// <summary>
		/// Called by the audio thread only. Flushes the codec, resets the audio counters and
		/// flushes the track while muted. Play followed by Pause makes the flush take effect while
		/// the track stays stopped.
		/// </summary>
		private bool HandleAudioFlushRequest()
		{
			if (m_audioDecoderState != null)
			{
				var flushRequested = m_audioFlushRequested.WaitOne(0);
	            if (flushRequested)
	            {
	                m_audioDecoderState.Flush();

                    lock (m_audioLock)
	                {
	                    m_audioBasePosition = -1;
	                    m_totalAudioBytesWritten = 0;
                        m_maxAudioTrackWrittenPosition = -1;
                        m_totalSilenceBytesWrittenAfterAudioLastSampleReached = -1;

						SetAudioTrackVolume(0);
						m_audioTrack.Pause();

                        // Flushing anything that might have been written ahead into the audiotrack
                        FlushAudio();

                        m_audioTrack.Play();
                        m_audioTrack.Pause();
	                }
	            	m_audioFlushHandled.Set ();
					return true;
	            }
			}
			return false;
		}

		private bool HandleAudioExitRequest()
		{
			if (m_audioDecoderState != null)
			{
                // When an error occurred, wait a bit so that the thread does not spin while waiting to exit
				var miliSecondDelay = this.m_errorState != ErrorState.NoError ? 200 : 0;
				  
				var exitRequested = m_audioExitRequested.WaitOne(miliSecondDelay);
                if (exitRequested)
                {
                	try
                	{
                    	m_audioDecoderState.Reset(true);
                	}
                	catch (Exception)
                	{
                		// ignore the exception
                	}
                	try
                	{
                    	DestroyAudioTrack();
                	}
                	catch (Exception)
                	{
                		// ignore the exception
                	}

	                RemoveAllAudioSamples();

					m_audioExitHandled.Set();
					return true;
	            }
			}
			return false;
		}

		/// <summary>
		/// Called by the video thread only. Clears all rendered-frame state, so that the next
		/// decoded frame is treated as the first one after a seek.
		/// </summary>
		private bool HandleVideoFlushRequest()
		{
	        bool leave = false;
            
            if (m_videoDecoderState != null)
			{
	            bool flushRequested = m_videoFlushRequested.WaitOne(0);
	            if (flushRequested)
	            {
	                m_videoDecoderState.Flush();

	                m_videoRendererPosition = -1;
	                m_uncorrectedVideoRendererPosition = -1;
	                m_videoRendererPositionSampleStart = -1;
	                m_videoRendererPositionSampleEnd = -1;
	                m_firstReleasedVideoSampleTime = -1;
	                m_lastReleasedVideoSampleTime = -1;
					m_lastReleasedVideoSampleStart = -1;
					m_lastReleasedVideoSampleEnd = -1;
	                m_joggingToPosition = -1;
	                
	                // m_extractorSeekToPosition must always be reset after a flush operation
	                m_extractorSeekToPosition = -1;
	                
					m_hasRenderedAtLeastOneVideoSample = false;

	                m_hasVideoReallyFlushed = true;
	                
	                leave = true;
	                m_videoFlushHandled.Set();
	            }
			}
            return leave;
		}

		private bool HandleVideoExitRequest()
		{
			if (m_videoDecoderState != null)
			{
                // When an error occurred, wait a bit so that the thread does not spin while waiting to exit
				var miliSecondDelay = this.m_errorState != ErrorState.NoError ? 200 : 0;
				var exitRequested = m_videoExitRequested.WaitOne(miliSecondDelay);
				
	            if (exitRequested)
	            {
                	try
                	{
                    	m_videoDecoderState.Reset(true);
                	}
                	catch (Exception)
                	{
                		// ignore the exception
                	}
					m_videoExitHandled.Set();
					return true;
                }
			}
			return false;
		}
		
		/// <summary>
		/// Reports a pending error and checks whether the extraction thread must exit.
		/// </summary>
        private bool HandleErrorAndExtractionExitRequest()
        {
            var errorState = m_errorState;
            if (errorState == ErrorState.ErrorOccurred)
            {
                    m_errorState = ErrorState.ErrorReported;
                    
                    ReportError(this, m_error);
            }

			// When an error occurred, wait a bit so that the thread does not spin while waiting to exit
			var miliSecondDelay = errorState != ErrorState.NoError ? 200 : 0;

            bool exitRequested = m_extractionExitRequested.WaitOne(miliSecondDelay);
            if (exitRequested)
            {
                m_extractionExitHandled.Set();
                return true;
            }

			return false;
        }

        /// <summary>
        /// The extraction thread: it prepares the decoders, starts the audio and video threads,
        /// makes an initial seek, and then loops. Each pass reads samples into the temp queues
        /// while they hold fewer than 10, reports network status and download progress, and applies
        /// pending requests. Exceptions are recorded as the first error, and the loop keeps running
        /// until an exit is requested.
        /// </summary>
        private void DoExtraction(object parameters)
        {
			m_extractionThreadId = Thread.CurrentThread.ManagedThreadId;

			bool exitRequested = false;
            
            try
            {
				m_errorState = ErrorState.NoError;

                m_mediaExtractor.OnStartThread ();

                exitRequested = PrepareExtractorAndDecoders();
                if (exitRequested)
                {
                    return;
                }
                // Reset before Prepared is announced: a play or seek asked for once it is (the player's
                // pending play of a live preview) must not be dropped while the threads start.
				m_videoRendererPosition = -1; // reset the renderer position so that it is not returned before rendering actually starts
                m_pendingSeekToPosition = -1;
                m_tempSeekToPosition = -1;
				m_pendingPlayPauseState = PlayPauseState.None;
				m_pendingSeekToJoggingDir = 0;
                State = InternalState.Prepared;

                if (MediaPrepared != null)
                {
                    MediaPrepared(this, new EventArgs());
                }

                if (m_audioDecoderState != null)
				{
                    m_audioThread = new Thread (DoAudio);
                    m_audioThread.Name = "Audio_" + __AAID.ToString();
                    m_audioThread.Start ();
                }
                if (m_videoDecoderState != null)
                {
                    m_videoThread = new Thread (DoVideo);
                    m_videoThread.Name = "Video_" + __AAID.ToString();
                    m_videoThread.Start ();
                }

                State = InternalState.Paused;

                m_mediaExtractor.ResetDownloadProgress();
                m_hasRenderedAtLeastOneVideoSampleSinceInit = false;
                m_mustApplyCatchupDeblocking = false;

                // Buffer sources seek relative to the producer, 1 second past the start, and take
                // the seek position from the sample found. Their audio base is the audio span in
                // when two tracks exist, otherwise the video span in. Catch-up deblocking is
                // enabled only for them.
                if (m_isBufferSource)
                {
					var seekMode = SeekMode.OffsetFromProducer;
					long refTime = 0;
					if (seekMode == SeekMode.OffsetFromProducerAsElementCount)
					{
						// seek 25 (= 1 sec) elements after the initial position (every frame should be a keyframe)
						refTime = 25;
					}
					else if (seekMode == SeekMode.OffsetFromProducer)
					{
						// seek 1 second after the initial position (every frame should be a keyframe)
						refTime = TimeConversion.SecondsToReferenceTime(1);
					}
					else
					{
						refTime = m_mediaExtractor.VideoSpanIn;
					}
                    // Note: here the expected reference position for seekMode=OffsetFromProducer is the mediaExtractor's position in the queue
					// So we cannot use VideoSpanIn, but just use an offset of 1 
                    m_mediaExtractor.SeekToRaw (refTime, seekMode);
                    m_seekToPosition = m_mediaExtractor.NativeSampleTime;
                    m_extractorSeekToPosition = m_seekToPosition;

                    if (m_mediaExtractor.TrackCount == 2)
                    {
                        m_spanInAudioBasePosition = System.Math.Max (0, m_mediaExtractor.AudioSpanIn);
                    }
                    else
                    {
                        m_spanInAudioBasePosition = System.Math.Max (0, m_mediaExtractor.VideoSpanIn);
                    }
                    m_mustApplyCatchupDeblocking = true;
					LogInfo("DoExtraction START: SpanIn={0:F3}={1} SpanOut={2:F3} AudioSpanIn={3:F3}={4} m_seekToPosition={5:F3}={6}", 
                                        RefToSec(m_mediaExtractor.VideoSpanIn), m_mediaExtractor.VideoSpanIn, RefToSec(m_mediaExtractor.VideoSpanOut), 
                                        RefToSec(m_mediaExtractor.AudioSpanIn), m_mediaExtractor.AudioSpanIn, RefToSec(m_seekToPosition), m_seekToPosition);
                }
                else
                {
                    long refTime = TimeConversion.SecondsToReferenceTime(0);
                    m_mediaExtractor.SeekToRaw(refTime, SeekMode.AbsolutePrevSync);
                    m_seekToPosition = 0;
                    m_extractorSeekToPosition = 0;
                }

            }
            catch (Exception ex)
            {
				LogError ("************ exception in DoExtraction ex={0}", ex);
                
                if (m_errorState == ErrorState.NoError)
                {
                    m_errorState = ErrorState.ErrorOccurred;
                    m_error = new MediaFailedException (MediaFailedErrorType.Unknown, ex.Message, ex);
                    
                    Thread.Sleep (10);
                }
            }

            long lastTime = 0;
            long lastUiTime = 0;
            double lastDownloadProgress = 0;
            
            while (true)
            {
            	if (State == InternalState.Playing)
            	{
	            	long ticks = DateTime.Now.Ticks;
            		if (ticks-lastTime > TimeConversion.SecondsToReferenceTime(1))
            		{
            			lastTime = ticks;
            		}
            	}            	
	            exitRequested = HandleErrorAndExtractionExitRequest();
	            if (exitRequested)
                {
	                return;
	            }
                
                try
                {
                    int sampleTrackIndex = m_mediaExtractor.SampleTrackIndex;
                    var eosReachedOnExtractorSide = false;
                    // -1 means no track has more samples, so both decoders are marked as end of
                    // stream.
                    if (sampleTrackIndex == -1) // EOS reached for all streams
                    {
                        eosReachedOnExtractorSide = true;

                        if (m_videoDecoderState != null)
                        {
                            bool isEosReached;
                            long maxSampleTime;
                            m_videoDecoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
                            m_videoDecoderState.SetEosReached();
                        }
                        if (m_audioDecoderState != null)
                        {
                            bool isEosReached;
                            long maxSampleTime;
                            m_audioDecoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
                            m_audioDecoderState.SetEosReached();
                        }
                    }


                    bool tempQueueFull = false;
					if (m_audioDecoderState != null)
					{
                        // Reading stops while 10 samples are queued. The audio queue is used when
                        // audio exists, otherwise the video queue.
                        int TempQueueSize = 10;
                        int tempBufferCount = m_audioDecoderState.TempBufferCount;
                    	tempQueueFull = (tempBufferCount >= TempQueueSize);
                    }
					else
					{
                        int TempQueueSize = 10;
                        int tempBufferCount = m_videoDecoderState.TempBufferCount;
                    	tempQueueFull = (tempBufferCount >= TempQueueSize);
                    }

                    if (!tempQueueFull && !eosReachedOnExtractorSide)
                    {
                    	DateTime now = DateTime.Now;
                        if (m_isRemoteVideo)
                        {
                            if ((now - m_lastConnectionCheckTime).TotalSeconds > 1)
                            {
                                m_lastConnectionCheckTime = now;
                                if (! IsNetworkAvailable())
                                {
                                    if (!m_hasReportedConnectionProblem || (now - m_lastConnectionProblemReportTime).TotalSeconds > 20)
                                    {
	                                    ReportError(this, new MediaFailedException(MediaFailedErrorType.NetworkConnectionLost));
	                                    m_hasReportedConnectionProblem = true;
	                                    m_lastConnectionProblemReportTime = now;
                                    }
                                }
                            }
                        }
                        
                        if (m_decoderStateMap.ContainsKey(sampleTrackIndex))
                        {
                            DecoderState decoderState = m_decoderStateMap[sampleTrackIndex];
                            eosReachedOnExtractorSide = ReadSampleDataToTempBuffer(decoderState);
                        }
                        else
                        {
                            throw new MediaComponentException ("DoExtraction: !m_decoderStateMap.ContainsKey(sampleTrackIndex)");
                        }
                    }
                    if (m_isRemoteVideo)
                    {
                    	var ticks = DateTime.Now.Ticks;
                        double downloadProgress = this.DownloadProgress;
		                if (downloadProgress != lastDownloadProgress && ticks - lastUiTime > TimeConversion.SecondsToReferenceTime(0.1))
		                {
		                	if (DownloadProgressChanged != null)
		                	{
		                		DownloadProgressChanged (this, null);
                            }
                            lastDownloadProgress = downloadProgress;
                            lastUiTime = ticks;
		                }
                    }
                    
                    HandlePendingRequest();
                    
                    var state = State;
					// While idle (not jogging, playing or seeking), the loop sleeps 10 ms instead
					// of spinning.
					if (m_joggingDir == 0 && state != InternalState.Playing && state != InternalState.InSeekingWhilePlaying && state != InternalState.InSeekingWhilePaused)
					{
						Thread.Sleep(10);
					}
					
                }
                catch (Exception ex)
                {
					LogError ("************ exception in DoExtraction ex={0}", ex);

	                if (m_errorState == ExtractorMediaPlayer.ErrorState.NoError)
	                {
                    	m_errorState = ExtractorMediaPlayer.ErrorState.ErrorOccurred;
                    	m_error = new MediaFailedException (MediaFailedErrorType.Unknown, "DoExtraction", ex);
                    	
                    	Thread.Sleep (10);
					}
                }
            } // End of while loop
        }

        /// <summary>
        /// The video thread: it feeds queued samples to the codec, then dequeues and renders
        /// outputs against the current clock position until the codec has no more. A flush request
        /// restarts the loop from the top.
        /// </summary>
        private void DoVideo(object decodingThreadParameters)
        {
			m_videoThreadId = Thread.CurrentThread.ManagedThreadId;

            bool exitRequested = false;
            
            DecoderState decoderState = m_videoDecoderState;
            while (true)
            {
                exitRequested = HandleVideoExitRequest();
                if (exitRequested)
				{
					return;
				}
            	
                try
                {
                    HandleVideoFlushRequest();

                    bool flushRequested = DequeueInputBuffers(decoderState, 0);
                    if (flushRequested)
                    {
                    	continue;
                    }
                    
                    bool result = true;
                    while (result)
                    {
                        result = QueueInputBufferFromTempBuffer(decoderState);
                        flushRequested = HandleVideoFlushRequest();
                        if (flushRequested)
                        {
                        	break;
                        }
                    }
                    if (flushRequested)
                    {
                    	continue;
                    }
                	
                    int queryResult = 0;
                    do
                    {
						// Without audio, a seek ends as soon as a frame is rendered. With audio,
						// the audio thread decides.
						if (m_audioDecoderState == null && m_videoRendererPosition >= 0)
						{
					        if (State == InternalState.InSeekingWhilePaused)
					        {
					            State = InternalState.Paused;
					        }
					        else if (State == InternalState.InSeekingWhilePlaying)
					        {
					            State = InternalState.Playing;
					        }
						}

                        bool bHasRenderedDeoutputBuffer = true;
						while (bHasRenderedDeoutputBuffer)
						{
	                        bool bOutputBufferAvailable = false;
	                        for (int i = 0; i < 1 && !flushRequested; i++, flushRequested = HandleVideoFlushRequest())
	                        {
	                            queryResult = DequeueOutputBuffer(decoderState);
							}
	                        if (flushRequested)
	                        {
	                            break;
	                        }
	
							if (! bOutputBufferAvailable)
							{
		                        bool bDroppedSample = false;
		                        bool bOutputBufferAvailableNew = false;
	                        	long time = GetPosition (false, false, true);
		                        RenderVideoAndReleaseOutputBuffer(decoderState, time, out bDroppedSample, out bOutputBufferAvailableNew);
		                        bHasRenderedDeoutputBuffer = bDroppedSample;
		                        flushRequested = HandleVideoFlushRequest();
		                        if (flushRequested)
		                        {
		                            break;
		                        }
		                    }
                        }
                    }
                    while (!flushRequested && (queryResult >= 0 || queryResult == (int)MediaCodecInfoState.OutputBuffersChanged || queryResult == (int)MediaCodecInfoState.OutputFormatChanged));
                    
					if (m_joggingDir == 0 && State != InternalState.Playing)
					{
						Thread.Sleep(1);
					}
                }
                catch (Exception ex)
                {
                    LogError ("************ exception in DoVideo ex={0}", ex);
                    
                    if (m_errorState == ErrorState.NoError)
                    {
                        m_errorState = ErrorState.ErrorOccurred;
                        m_error = new MediaFailedException (MediaFailedErrorType.Unknown, "DoVideo", ex);
                        
                        Thread.Sleep (10);
                    }
                }
            }
        }

        /// <summary>
        /// The audio thread: it decodes into a list of samples of up to 30 entries and writes them
        /// to the audio track. When not playing, it stops once the track buffer is filled, unless a
        /// forward jog is still catching up.
        /// </summary>
        private void DoAudio(object decodingThreadParameters)
        {
			m_audioThreadId = Thread.CurrentThread.ManagedThreadId;

            CreateAudioTrack();
            
            bool exitRequested = false;
            
            DecoderState decoderState = m_audioDecoderState;
            while (true)
			{
                exitRequested = HandleAudioExitRequest();
                if (exitRequested)
				{
					return;
				}

				try
                {
					HandleAudioFlushRequest();

                    bool flushRequested = DequeueInputBuffers(decoderState, 0);
                    if (flushRequested)
                    {
                    	continue;
                    }
                    
					bool result = true;
					while (result)
					{
						result = QueueInputBufferFromTempBuffer(decoderState);
                        flushRequested = HandleAudioFlushRequest();
                        if (flushRequested)
                        {
                        	break;
                        }
                    }
                    if (flushRequested)
                    {
                    	continue;
                    }

                    int queryResult = 0;
                    do
                    {
                        // A seek counts as finished only when the track buffer is full and a video
                        // frame has been rendered, so that play starts with both ready.
                        if (m_totalAudioBytesWritten >= m_audioBufferSize && m_videoRendererPosition >= 0)
                        {
					        if (State == InternalState.InSeekingWhilePaused)
					        {
					            State = InternalState.Paused;
					        }
					        else if (State == InternalState.InSeekingWhilePlaying)
					        {
					            State = InternalState.Playing;
					        }
                        }

                        queryResult = DequeueOutputBuffer(decoderState);

                        flushRequested = HandleAudioFlushRequest();
                        if (flushRequested)
                        {
                            break;
                        }
                        
                        FillAudioBufferWithSilenceIfRequired(decoderState);

						long position = GetPosition(false, false, false);
						
                        bool jogging = false;
                        if (m_joggingDir > 0 && m_joggingToPosition >= 0 && m_lastReleasedVideoSampleTime < m_joggingToPosition)
                    	{
                    		jogging = true;
                    	}

                    	if (State != InternalState.Playing)
						{
							RemoveAudioSamplesBeforePosition (position);
						}
	                    else
	                    {
			                RemoveConsumedAudioSamples();
	                    }
					
						if (m_mustFillAudioTrack)
						{
							m_mustFillAudioTrack = false;
							FillAudioTrack (decoderState, position);
						}
						
                        // Invariant: next line should be the only place where we add audio samples
                        AddAudioSampleAndReleaseOutputBuffer (decoderState, position);

						if (! jogging)
						{
						    if (State != InternalState.Playing)
						    {
						        if (m_totalAudioBytesWritten >= m_audioBufferSize)
						        {
						            // exit the audio decoding loop in non-play state once the audio track is filled
						            break;
						        }
						    }
						}
						
                        int nSamples = m_audioSamples.Count;
				        // While playing, only the oldest sample is written per pass, which keeps
				        // the writes paced by the track.
				        if (State == InternalState.Playing && nSamples > 1)
				            nSamples = 1;
				        for (int i = 0; i < nSamples; i++)
				        {
				            var audioSample = m_audioSamples[i];
				            // No synchronization is required because removing of audio samples also happens in this thread
				            if (audioSample.RemainingBytes > 0)
				            {
			                    FillAudioTrackWithAudioSample (decoderState, position, audioSample);
				                if (audioSample.RemainingBytes > 0)
				                {
				                    break;
				                }
				            }
				        }
				        flushRequested = HandleAudioFlushRequest();
                    }
                    while (!flushRequested && (queryResult >= 0 || queryResult == (int)MediaCodecInfoState.OutputBuffersChanged || queryResult == (int)MediaCodecInfoState.OutputFormatChanged));

					
					if (m_joggingDir == 0 && State != InternalState.Playing)
					{
						Thread.Sleep(1);
					}
                }
                catch (Exception ex)
                {
                    LogError ("************ exception in DoAudio ex={0}", ex);
                    if (m_errorState == ErrorState.NoError)
                    {
                        m_errorState = ErrorState.ErrorOccurred;
                        m_error = new MediaFailedException (MediaFailedErrorType.Unknown, "DoAudio", ex);
                        
                        Thread.Sleep (10);
                    }
                }
            }
        }

		private void DoPeriodicNotification(AudioTrack track)
		{
		}

        private long AverageTimePerFrame
        {
        	get
        	{
				// 0.04 s (25 fps) is the fallback when neither a valid frame rate nor a decoded
				// sample duration is known.
				long averageTimePerFrame = TimeConversion.SecondsToReferenceTime(0.04);
                FrameRate frameRate = m_frameRate;
        		if (frameRate.IsValid)
        		{
					averageTimePerFrame = frameRate.AverageTimePerFrameRoundedAsLong;
        		}
				else if (m_videoDecoderState != null && m_videoDecoderState.m_sampleDuration > 0)
				{
					averageTimePerFrame = m_videoDecoderState.m_sampleDuration;
				}
        		return averageTimePerFrame;
        	}
        }

        /// <summary>
        /// Fill audio track with silence when the last sample has been reached
		/// and we got called from the decoder, but no sample has been received.
        /// </summary>
        private void FillAudioBufferWithSilenceIfRequired(DecoderState decoderState)
        {
            if (decoderState.m_isVideo)
            {
                throw new MediaComponentException ("FillAudioBufferWithSilenceIfRequired called for videoDecoderState");
            }
            
            OutputBufferState item = decoderState.PeekOutputBuffer();
            if (item == null && m_totalSilenceBytesWrittenAfterAudioLastSampleReached >= 0 &&
            	m_totalSilenceBytesWrittenAfterAudioLastSampleReached <= 2 * m_audioBufferSize)
            {
            	// Put some silence at the end so that MediaCodec can release enough output buffers to handle
            	// all the samples during cooperative decoding. This is effective to prevent hangs when
            	// AudioTrack.write() returns bytesWritten == 0

				var silenceCount = m_audioBufferSize;
				var silence = new byte[silenceCount];
                int bytesWritten = m_audioTrack.Write(silence, 0, silenceCount);

                // A write that accepts nothing means the track cannot drain. The byte count is set
                // past the buffer size so that the fill loop ends.
                if (bytesWritten == 0) // == the hang case
                {
                	// The audio track would be filled eternally without being able to play,
                	// so break this cycle.
                	m_totalAudioBytesWritten = m_audioBufferSize + 2;
                	m_totalSilenceBytesWrittenAfterAudioLastSampleReached = -1;
                	return;
                }
                else if (bytesWritten > 0)
                {
                    m_totalAudioBytesWritten += bytesWritten;

                    if (m_totalSilenceBytesWrittenAfterAudioLastSampleReached >= 0)
                    {
                        m_totalSilenceBytesWrittenAfterAudioLastSampleReached += bytesWritten;
                    }
                }
                else
                {
                    m_totalSilenceBytesWrittenAfterAudioLastSampleReached = -1;
                }
            }
        }

        private void AddAudioSampleAndReleaseOutputBuffer(DecoderState decoderState, long position)
        {
            // Get output buffer and buffer info
            OutputBufferState item = decoderState.PeekOutputBuffer();
            if (item == null)
            {
                return;
            }

            // While 30 samples are queued, the output buffer stays held by the codec. It is picked
            // up again on a later pass.
            if (m_audioSamples.Count >= 30) // prevent high memory consumption
            {
                return;
            }

            int index = item.m_bufferIndex;
            var info = item.m_bufferInfo;

            long presentationTime = USecsToReferenceTime(info.PresentationTimeUs);
            bool isEosReached;
            long maxSampleTime;
            decoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
            if (info.Flags == MediaCodecBufferFlags.EndOfStream && isEosReached && presentationTime != maxSampleTime)
            {
                // There are scenarios where the presentation time of the EOS buffer and the max sample time
                // do not match. The max sample time is used in this case.
                presentationTime = maxSampleTime;
            }

            if (info.Size > 0) // If size is 0, no need to create this AudioSample, it would just hang there forever waiting for next buffer to copy into it.
            {
                ByteBuffer originalByteBuffer = decoderState.m_outputBuffers[index].Duplicate();
                originalByteBuffer.Rewind();
                byte[] audioBuffer = m_audioByteBufferPool.RequestBuffer(info.Size);
                originalByteBuffer.Get(audioBuffer, 0, info.Size);
                int audioBufferOffset = item.m_offset;
                // The offset is subtracted after copying from byte 0, so the sample covers only
                // the bytes from the offset onward.
                int LengthInByte = info.Size - audioBufferOffset;
				
                int intSizeOfSample = LengthInByte;

                int bytesPerFrame = m_audioChannelCount * 2; // 2 = 16 bits = sizeof(Int16)
                // Duration from 16-bit PCM. For example, 4,096 bytes of stereo is 1,024 frames,
                // which at 44,100 Hz is about 23 ms.
                int numberOfAudioFrames = intSizeOfSample / bytesPerFrame;
                double numberOfAudioSeconds = (double)numberOfAudioFrames / (double)m_audioSampleRate;
                long sampleDuration = TimeConversion.SecondsToReferenceTime(numberOfAudioSeconds);
                var audioSample = m_audioSamplePool.RequestObject();
                // Positions are moved earlier by the audio latency, so that the position derived
                // from the track matches what is heard.
                audioSample.Init(presentationTime - m_audioLatency, sampleDuration, audioBuffer, audioBufferOffset, LengthInByte);
                AddAudioSample(audioSample);
            }
            else // audio signal buffer for position only
            {
                var audioSample = m_audioSamplePool.RequestObject();
                audioSample.Init(presentationTime, 0, null, 0, 0);
                AddAudioSample(audioSample);
            }
            
            decoderState.ReleaseOutputBuffer(index, false);
        }

		/// <returns>true if the whole sample has been written on the audio track, or false otherwise</returns>
        private bool FillAudioTrackWithAudioSample(DecoderState decoderState, long position, AudioSample audioSample)
        {
            // check EOS status
            bool isEosReached;
            long maxSampleTime;
            decoderState.GetEosReachedAndMaxSampleTime(out isEosReached, out maxSampleTime);
            long maxAudioTrackWrittenPosition = audioSample.Position;
            
            bool sampleCopiedOrSkipped = true;

            if (audioSample.AudioBuffer != null)
			{
				int bytesWritten = 0;
                var remainingBytes = audioSample.RemainingBytes;
                // Samples that end up earlier than the current position are skipped by marking
                // them fully written.
                if (audioSample.Position < position)
                {
                    // Do not write this audio sample to the audio track, and consider it as already written (which skips it too).
                	audioSample.ByteOffset = audioSample.ByteLength;
                }
                else
                {
			        bytesWritten = m_audioTrack.Write(audioSample.AudioBuffer, audioSample.ByteOffset, audioSample.RemainingBytes);
                    if (m_audioBasePosition < 0) 
                    {
                        m_audioBasePosition = audioSample.Position;
						m_spanInAudioBasePosition = -1;
                    }
                }
                if (bytesWritten == 0)
                    sampleCopiedOrSkipped = false;
                else if (bytesWritten < 0)
                {
                    int errorCode = bytesWritten;
					HandleAudioError (errorCode);
					return true;
                }
                else
                {
                    m_totalAudioBytesWritten += bytesWritten;
	
                    if (bytesWritten < audioSample.RemainingBytes)
                        sampleCopiedOrSkipped = false;
                    
                    audioSample.ByteOffset += bytesWritten;
                }
            }
            else if (isEosReached && m_maxAudioTrackWrittenPosition < 0 && maxSampleTime >= 0) // To make sure the audio does not EOS before the video...
            {
                maxAudioTrackWrittenPosition = maxSampleTime;
            }
            
            if (sampleCopiedOrSkipped) // Without this condition the position would move ahead after a seek
            {
                if (maxAudioTrackWrittenPosition > m_maxAudioTrackWrittenPosition)
                {
                    m_maxAudioTrackWrittenPosition = maxAudioTrackWrittenPosition;
                }
                
                // The last sample's position was moved earlier by the audio latency when it was queued.
                if (isEosReached && maxAudioTrackWrittenPosition >= maxSampleTime - m_audioLatency)
                {
                    m_totalSilenceBytesWrittenAfterAudioLastSampleReached = 0; // Count the silence bytes written to avoid FillAudioBufferWithSilenceIfRequired to add more silence infinitely.
                }                   
            }
            return sampleCopiedOrSkipped;
        }

	/// <summary>
	/// Adds an audio sample to the queue of audio samples. The m_audioSamples list is protected against read/write
	/// conflicts between threads.
	/// </summary>         
        public void AddAudioSample(AudioSample audioSample)
        {
            // Keeps positions strictly increasing. Equal positions are allowed only for empty
            // position-marker samples, and a marker is never the first entry.
            lock (m_audioSamplesLock)
            {
                long lastSamplePosition = Int64.MinValue;
                int index = m_audioSamples.Count;
                if (index > 0)
                {
                    lastSamplePosition = m_audioSamples[index - 1].Position;
                }
                else if (audioSample.AudioBuffer == null)
                {
                    return;
                }
            
                if (audioSample.Position > lastSamplePosition)
                {
                    m_audioSamples.Add(audioSample);
                }
                else if (audioSample.Position == lastSamplePosition && audioSample.AudioBuffer == null)
                {
                    // Accept silence samples of the same position as the previous one.
                    m_audioSamples.Add(audioSample);
                }
            }
        }

        /// <summary>
        /// The caller must hold m_audioSamplesLock, or be the audio thread. The buffer and sample
        /// go back to their pools.
        /// </summary>
        public void RemoveAudioSample(int index)
        {
            AudioSample audioSample = m_audioSamples[index];
            if (audioSample.AudioBuffer != null)
            {
                m_audioByteBufferPool.ReleaseBuffer(audioSample.AudioBuffer);
                audioSample.AudioBuffer = null;
            }
            m_audioSamples.RemoveAt(index);
            audioSample.ByteLength = 0;
            audioSample.ByteOffset = 0;

            audioSample.Position = 0;
            audioSample.Duration = 0;
            m_audioSamplePool.ReleaseObject(audioSample);
        }

        public void RemoveAllAudioSamples()
        {
            for (int i = m_audioSamples.Count-1; i >= 0; i--)
            {
                RemoveAudioSample(i);
            }
        }

        public void RemoveAudioSamplesBeforePosition(long position)
        {
            lock (m_audioSamplesLock)
            {
                while (m_audioSamples.Count > 0 && position > m_audioSamples[0].Position + m_audioSamples[0].Duration)
                {
                    var audioSample = m_audioSamples[0];
                    RemoveAudioSample(0);
                }
            }
        }

		/// <summary>
		/// Removes the audio samples that have been fully written to the audiotrack.
		/// </summary>
        public void RemoveConsumedAudioSamples()
        {
            lock (m_audioSamplesLock)
            {
                while (m_audioSamples.Count > 0 && m_audioSamples[0].RemainingBytes == 0)
                {
                    var audioSample = m_audioSamples[0];
                    RemoveAudioSample(0);
                }
            }
        }

        public void FlushAudio()
        {
            m_audioBasePosition = -1;
            m_audioTrack.Flush();

            lock (m_audioSamplesLock)
            {
                RemoveAllAudioSamples();
            }
        }

        public bool IsAudioTrackFull
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Rewrites all queued samples from the position after a full track flush. Every sample is
		/// rewound, and writing stops at the first sample that does not fit.
		/// </summary>
		private void FillAudioTrack (DecoderState decoderState, long position)
		{
			var localAudioSamples = new List<AudioSample> ();
			lock (m_audioSamplesLock)
			{
				localAudioSamples.AddRange (m_audioSamples);
			}
																			   
			m_audioBasePosition = -1;
			m_totalAudioBytesWritten = 0;
																			   
			// mute() then flush() then play()/pause() completely flushes the audiotrack (stop() cannot be used because it then goes to uninitialized state)
			SetAudioTrackVolume(0);
			
			m_audioTrack.Flush();
			
			m_audioTrack.Play();
			m_audioTrack.Pause();
			Thread.Sleep (10);
			
			// reset the read indices on audio samples since a new audioBasePosition will be calculated again and all the audio samples will be copied again.
			for (int i = 0; i < localAudioSamples.Count; i++)
			{
				var audioSample = localAudioSamples[i];
				audioSample.ByteOffset = 0;
			}
			
			for (int i = 0; i < localAudioSamples.Count; i++)
			{
				var audioSample = localAudioSamples[i];
				FillAudioTrackWithAudioSample (decoderState, position, audioSample);
				if (audioSample.RemainingBytes > 0)
				{
					break;
				}
			}
		}

        /// <summary>
        /// The requested volume is remembered, but a rate other than 1 always outputs silence,
        /// because sped-up or slowed audio is muted.
        /// </summary>
        private void SetAudioTrackVolume(float volume)
        {
        	lock (m_audioLock)
        	{
        		m_audioTrackVolume = volume;
				if (m_audioTrack != null)
				{
	                if (m_playbackRate != 1)
	                {
	                    volume = 0;
	                }
	
	                m_audioTrack.SetStereoVolume(volume, volume);
				}
        	}
        }
        
        private void UpdateAudioTrackPlaybackRate()
        {
        	lock (m_audioLock)
        	{
        		if (m_audioTrack != null)
				{
		            // Speed is applied through the sample rate. For example, 44,100 Hz at rate 2
		            // plays at 88,200 Hz.
		            int newRate = (int)(m_audioTrack.SampleRate * m_playbackRate);
		            if (newRate != m_audioTrack.PlaybackRate)
		            {
		                m_audioTrack.SetPlaybackRate(newRate);
		            }
				}
        	}
        }
        
        /// <summary>
        /// Creates the audio track with the configuration of the decoded audio stream.
        /// </summary>
        private void CreateAudioTrack()
        {
        	lock (m_audioLock)
        	{
		        DestroyAudioTrack();
		        
		        Encoding encoding = Encoding.Pcm16bit;
		        ChannelOut channels = m_audioChannelCount == 2 ? ChannelOut.FrontLeft | ChannelOut.FrontRight : ChannelOut.Mono;
		        int bytesPerFrame = m_audioChannelCount * 2; // 2 = 16 bits = sizeof(Int16)
		        
		        int sampleRate = 44100;
		        if (m_audioSampleRate > 0)
		        {
		            sampleRate = m_audioSampleRate;
		        }
		        int minBuffSize = AudioTrack.GetMinBufferSize(sampleRate, channels, encoding);
		        // Twice the minimum buffer size. This byte count also marks the track as full for
		        // the fill checks.
		        int buffSize = 2 * minBuffSize;
				
				m_audioBufferSize = buffSize;
		        double audioTrackChunkSize = (double)minBuffSize / (double)(sampleRate * bytesPerFrame);
		        double audioTrackBuffSize = (double)buffSize / (double)(sampleRate * bytesPerFrame);
				Renmevik.Component.Media.Logger.LogInfo(string.Format("=================== before Create AudioTrack(B). sampleRate={0} channelCount={1} bufferSizeInBytes={2} bufferDuration={3:F4}", 
                    m_audioSampleRate, m_audioChannelCount, buffSize, audioTrackBuffSize));
				m_audioTrack = new AudioTrack(Stream.Music, sampleRate, channels, encoding, buffSize, AudioTrackMode.Stream);

                SetAudioTrackVolume(m_volume);
                UpdateAudioTrackPlaybackRate();

                m_audioTrackCount++;

                // The audio latency is estimated from the minimal buffer duration and kept within bounds.
				long audioLatency = TimeConversion.SecondsToReferenceTime(audioTrackChunkSize);
				audioLatency *= 2; // android uses two ping pong buffers
				audioLatency += TimeConversion.SecondsToReferenceTime(0.04); // additional milliseconds
				if (audioLatency < MinAudioLatency)
				{
				    audioLatency = MinAudioLatency;
				}
				if (audioLatency > MaxAudioLatency)
				{
				    audioLatency = MaxAudioLatency;
				}
				m_audioLatency = audioLatency; // in reference time units

                Renmevik.Component.Media.Logger.LogInfo(string.Format("=================== AudioLatency={0:F4}", TimeConversion.ReferenceTimeToSeconds(audioLatency)));

                m_totalAudioBytesWritten = 0;
                m_audioBasePosition = -1;
                m_maxAudioTrackWrittenPosition = -1;
        	}
        }
        
        private void DestroyAudioTrack()
        {
        	lock (m_audioLock)
			{
				if (m_audioTrack != null)
				{
				    m_audioTrack.Release();
				    m_audioTrack = null;
				}
			}
        }
        
		private void HandleAudioError (int errorCode)
		{
			// Code -4 is excluded. Any other write error recreates the track, ends the seek state,
			// and then seeks back to the position on the dispatcher.
			if (errorCode != -4)
		    {
				long position = GetPosition (false, false, false);
				lock (m_audioLock)
				{
			        CreateAudioTrack();
			        if (State == InternalState.InSeekingWhilePaused)
			        {
			            m_internalState = InternalState.Paused;
			        }
			        else if (State == InternalState.InSeekingWhilePlaying)
			        {
			            m_internalState = InternalState.Playing;
			        }
				}
				
				// recover the position that the user asked to go to
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => 
				{
					m_joggingDir = 0;
					m_positioningMode = PositioningMode.Free;
					SeekToPrivate(position, PositioningMode.Free, 0, true);
				}));
		    }
		}
		
		private void ReportError (object sender, MediaFailedException e)
        {
            if (MediaFailed != null)
            {
                MediaFailed (sender, e);
            }
        }
        
        private bool IsNetworkAvailable()
        {
            var connectivityManager = (ConnectivityManager)m_context.GetSystemService(Context.ConnectivityService);
            return (connectivityManager != null && connectivityManager.ActiveNetworkInfo != null);
        }

        /// <summary>
        /// Converts from a microsecond timestamp value to a seconds value.
        /// </summary>
        /// <returns>The seconds value.</returns>
        public static double USecsToSeconds(long useconds)
        {
            // Microseconds times 10 gives reference units (100 ns). For example, 1,000,000 µs
            // becomes 10,000,000 units, which is 1 s.
            return TimeConversion.ReferenceTimeToSeconds(useconds * 10);
        }

        public static long USecsToReferenceTime(long useconds)
        {
            return useconds * 10;
        }

        public static long ReferenceTimeToUSecs(long referenceTime)
        {
            // Integer division truncates, so sub-microsecond reference time is lost.
            return referenceTime / 10;
        }
        
        public static double RefToSec(long refTime)
        {
        	return TimeConversion.ReferenceTimeToSeconds(refTime);
        }

        /// <summary>
        /// Returns the hexadecimal part of the string representation of an object, used for logging.
        /// </summary>
        public static string Hex(object p)
        {
            var nullObject = "0x00000000";
            var result = nullObject;
            
            if (p != null)
            {
                try
                {
                    result = p.ToString ();
                    if (result.Contains("0x"))
                    {
                        result = result.Substring(result.IndexOf("0x"));
                        result = result.Replace("}", "");
                    }
                } catch (Exception)
                {
                    
                }
            }
            
            return result;
        }

        #region Logging

      	/// <summary>
        /// used to calculate time span between calls of the customized logger
        /// </summary>
        DateTime m_lastTime = DateTime.Now;

		/// <summary>
        /// Writes the audio and play times to the console.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void LogAudioTime (string s)
		{
			int playbackHeadPosition = 0;
			lock (m_audioLock)
			{
				playbackHeadPosition = m_audioTrack.PlaybackHeadPosition;
			}
			
			long audioPosition = AudioPosition;
			long currentTime = m_playerClock.Ticks;
			long playTime = currentTime - m_playStartTime;
			long deltaTime = currentTime - m_videoRenderTicks;

			if (audioPosition != m_lastAudioTimeForLogging && State == InternalState.Playing)
			{
				Console.WriteLine ("{0} {4} audiotime={1,7:##.0000} playtime={2,7:##.0000} playtime-audiottime={3,7:##.0000}",
				                                                                      s, 
				                                                                      TimeConversion.ReferenceTimeToSeconds(audioPosition),
				                                                                      TimeConversion.ReferenceTimeToSeconds(playTime),
				                                                                      TimeConversion.ReferenceTimeToSeconds(playTime - audioPosition),
				                                                                      playbackHeadPosition
				                                                                      );
                m_lastAudioTimeForLogging = audioPosition;
			} else {
				
				Console.WriteLine ("{0} {3} audiotime={1,7:##.0000} playtime={2,7:##.0000}",
				                                                                      s, 
				                                                                      TimeConversion.ReferenceTimeToSeconds(audioPosition),
				                                                                      TimeConversion.ReferenceTimeToSeconds(playTime),
				                                                                      playbackHeadPosition
				                                                                      );
			}
		}

		/// <summary>
		/// Contains log output
		/// </summary>
		public List<string> m_logs = new List<string>();
		
		/// <summary>
		/// customized log method
		/// </summary>
        private string Log1 (string msg, bool logToAndroidLog = true)
		{
			DateTime currentTime = DateTime.Now;
            TimeSpan deltaTime = currentTime - m_lastTime;
			m_lastTime = currentTime;
			
            String msgTicks = String.Format ("{0,2}.{1:0000} {2,2}.{3:000}", deltaTime.Seconds, deltaTime.Ticks / 1000, currentTime.Second, currentTime.Millisecond);
			msg = msgTicks + " " + msg;
		    int currentThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
		    if (currentThreadId == m_videoThreadId)
		    {
		        msg = "               " + msg;
		    }
		    if (currentThreadId == m_audioThreadId)
		    {
		        msg = "                                       " + msg;
		    }

            double ap = 0;
            int playbackHeadPosition = 0;
            lock (m_audioLock)
            {
                if (m_audioTrack != null && m_audioTrack.State == AudioTrackState.Initialized && m_audioTrack.SampleRate > 0)
                {
                    playbackHeadPosition = m_audioTrack.PlaybackHeadPosition;
                    ap = (double)playbackHeadPosition / (double)m_audioTrack.SampleRate;
                }
            }

            long ticks = m_playerClock != null ? m_playerClock.Ticks : DateTime.Now.Ticks; // in preview mode there is no playerclock
            long playtime = ticks - m_playStartTime;
            long videoRendererAndAudioTimeDelay = playtime - TimeConversion.SecondsToReferenceTime (ap);
            string s = String.Format("____({0}) ap={3,7:##.0000} ap_abs={4,7:##.0000} {6,23} ac={8} seekTo={10} jogTo={11} rend={12}  jog={9} {7} ",
                                     __AAID, currentThreadId, Hex(m_surfaceWrapper?.Surface), ap, RefToSec(AudioPosition), 
                                                     playbackHeadPosition, State, msg, m_audioTrackCount, m_joggingDir, RefToSec(m_seekToPosition), RefToSec(m_joggingToPosition), RefToSec(m_videoRendererPosition));
        	if (logToAndroidLog)
        	{
				Android.Util.Log.Info("renmevik", s);
            }
			
			return s;
		}
		
		[System.Diagnostics.Conditional("DEBUG")]
		private void Log2 (string msg, long deltaThreshold)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log3 (string msg)
		{
		}
		
		[System.Diagnostics.Conditional("DEBUG")]
		private void Log9 (string format, params System.Object[] args)
		{
		}
		
		[System.Diagnostics.Conditional("DEBUG")]
		private void Log8 (string format, params System.Object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log7 (string format, params System.Object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log17 (string format, params System.Object[] args)
		{
			string s = string.Format (format, args);
			Log1 (s);
		}

		private void LogInfo (string format, params System.Object[] args)
		{
			string s = string.Format (format, args);
			s = Log1 (s, false);
			Renmevik.Component.Media.Logger.LogInfo (s);
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log6 (string format, params System.Object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log16 (string format, params System.Object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log5 (string format, params System.Object[] args)
		{
		}
		
		[System.Diagnostics.Conditional("DEBUG")]
		private void Log4 (string format, params System.Object[] args)
		{
		}

		[System.Diagnostics.Conditional("DEBUG")]
		private void Log (string format, params System.Object[] args)
		{
		}

		private void LogError (string format, params System.Object[] args)
		{
			string s = string.Format (format, args);
			string debugLog = Log1 ("ERROR " + s, true);
			Renmevik.Component.Media.Logger.LogError ("ExtractorMediaPlayer " + debugLog);
			Android.Util.Log.Error("ExtractorMediaPlayer", s);
		}
        #endregion
    }
}
