/*
 * Wraps a native player library through P/Invoke, passing the current JNI environment and this
 * Java peer's handle on every call so the native side can reach the [Export] callbacks further
 * down. OpenAsync runs native creation on a BackgroundWorker, and its completion moves the state
 * from Error, the closed state, to Paused, Seeking or InvalidState and raises events. Play, Pause,
 * SeekTo and Step then call the native side synchronously. A seek that continues in the background
 * leaves the player in Seeking until OnSeekComplete and OnBufferingProgress report a ready frame
 * and enough buffered data, then resume any play that was waiting. Reset and Release return the
 * player to Error, and a reset requested during an open is carried out when that open completes.
 */
using System;
using System.Runtime.InteropServices;

using Android.Content;
using Android.Graphics;
using Android.Views;

using Java.Interop;
using Java.IO;

using Renmevik.Component.Media;
using Android.Util;
using System.ComponentModel;
using System.Threading;

namespace Renmevik.Component.MonoDroidMedia
{
	public class MediasSDKMediaPlayer : Java.Lang.Object
	{
        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Initialize(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Shutdown(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Create(
            IntPtr jniEnv, IntPtr pThis, IntPtr url, IntPtr surface, int width, int height);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Destroy(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern long MediaSDKPlayer_GetDuration(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Play(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Pause(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern long MediaSDKPlayer_GetPosition(IntPtr jniEnv, IntPtr pThis);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_SetPosition(IntPtr jniEnv, IntPtr pThis, long position);

        [DllImport("MediaSDKPlayer")]
        private static extern int MediaSDKPlayer_Step(IntPtr jniEnv, IntPtr pThis, int nbrOfSteps);

		/// <summary>
		/// Starts in Error, the only state OpenAsync accepts, and registers this object's handle
		/// with the native library before any other native call.
		/// </summary>
		public MediasSDKMediaPlayer(Context context)
		{
            m_context = context;
			State = TransportState.Error;

            MediaSDKPlayer_Initialize(Android.Runtime.JNIEnv.Handle, Handle);
		}

		/// <summary>
		/// Runs on the finalizer thread and shuts down the native side for this handle whether or
		/// not Reset already did.
		/// </summary>
		~MediasSDKMediaPlayer()
		{
            MediaSDKPlayer_Shutdown(Android.Runtime.JNIEnv.Handle, Handle);
		}

		public event EventHandler<ErrorEventArgs> OnMediaError;
		public event EventHandler OnMediaOpened;
		public event EventHandler OnMediaEndOfStream;
		public event EventHandler<TransportState> OnMediaStateChanged;
		public event EventHandler OnMediaSeekComplete;
		public event EventHandler<BufferingUpdateEventArgs> OnBufferingUpdate;

		/// <summary>
		/// Only ErrorCode is filled by the shown code: the native error code, the negative result
		/// of an open, or an exception's HResult.
		/// </summary>
		public class ErrorEventArgs : EventArgs
		{
			public int m_errorCode = 0;
			public string m_reason;

			public ErrorEventArgs(int errorCode)
			{
                m_errorCode = errorCode;
			}

			public string Reason 
			{
				get { return m_reason; }
			}

			public int ErrorCode
			{
				get { return m_errorCode; }
			}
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

			/// <summary>
			/// Fraction of the file covered by the current buffering run; for example start 100,
			/// current 600 and length 1000 give 0.5. With a file length of 0 the double division
			/// gives Infinity or NaN rather than throwing.
			/// </summary>
			public double Progress
			{
				get 
				{
                    return (double)(m_bufferingCurrentPosition - m_bufferingStartPosition) / (double)m_fileLength;
				}
			}
		}
		
		public TransportState State
		{
			get 
			{
                return m_internalState;
			}
			// Assigning the current value is silent, so OnMediaStateChanged fires only on a real
			// change, synchronously on the calling thread.
			set 
			{
                if (m_internalState == value)
                    return;

                m_internalState = value;

                if (OnMediaStateChanged != null)
                {
                    OnMediaStateChanged(this, m_internalState);
                }
			}
		}

		public void OpenAsync(string url, Surface surface, int width, int height)
		{
            // A second open requires Reset or Release first, because only Error is accepted and an
            // open still running on the worker is also refused.
            if (State != TransportState.Error || (bw != null && bw.IsBusy))
				throw new System.InvalidProgramException();

            ConnectionParams connectionParams = new ConnectionParams();
            connectionParams.mHandle = Handle;
            // Wrapped as a Java string so its JNI handle can be passed to the native create call
            // on the worker thread.
            connectionParams.mSourcePath = new Java.Lang.String(url);
            connectionParams.mSurface = surface;
            connectionParams.mWidth = width;
            connectionParams.mHeight = height;

            // Both values are stored before the open finishes, but SourceUrl still throws until
            // the completion has left Error.
            m_surface = surface;
            m_sourceUrl = url;

            AsyncConnection(connectionParams);
		}

        /// <summary>
        /// Snapshot handed to the worker thread, so the open does not read the player's fields
        /// while they may change.
        /// </summary>
        private class ConnectionParams
        {
            public IntPtr mHandle;
            public Java.Lang.String mSourcePath;
            public Surface mSurface;
            public int mWidth;
            public int mHeight;
        }

		public void Play()
		{
			if (State == TransportState.Error || State == TransportState.InvalidState)
				throw new System.InvalidProgramException();

            if (State == TransportState.Playing)
                return;

            // During a seek the play is only recorded; OnBufferingProgress starts it once the seek
            // has buffered enough.
            if (State == TransportState.Seeking)
			{
                m_playingPendingOnSeeking = true;
				return;
			}

			// A nonzero native result throws and leaves State unchanged.
			int ret = MediaSDKPlayer_Play(Android.Runtime.JNIEnv.Handle, Handle);
			if (ret != 0)
				throw new System.Exception("Play failed " + ret);

			State = TransportState.Playing;
		}

		public void Pause()
		{
			if (State == TransportState.Error || State == TransportState.InvalidState)
				throw new System.InvalidProgramException();

            // Pausing while Seeking goes through to the native pause and replaces Seeking with
            // Paused.
            if (State == TransportState.Paused)
                return;

            // A pause during a seek drops the play that waits for its buffering.
            m_playingPendingOnSeeking = false;

			int ret = MediaSDKPlayer_Pause(Android.Runtime.JNIEnv.Handle, Handle);
			if (ret != 0)
				throw new System.Exception("Pause failed " + ret);

			State = TransportState.Paused;
		}

		public void SeekTo(long position)
		{
			if (State == TransportState.Error || State == TransportState.InvalidState)
				throw new System.InvalidProgramException();

			// Seeks from Seeking or any other intermediate state are logged and dropped rather
			// than queued.
			if (State != TransportState.Paused && State != TransportState.Playing)
			{
                LogInfo("Seeking while in state " + State);
				return;
			}

            // Clamps to the playable range: -5 becomes 0, and a target past Duration becomes
            // Duration, both in the native position units.
            if (position < 0)
                position = 0;
            else if (position > Duration)
                position = Duration;

            // Cleared so that buffering reports cannot end this seek before OnSeekComplete marks a
            // frame ready again.
            m_videoFrameReady = false;

            int ret = MediaSDKPlayer_SetPosition(Android.Runtime.JNIEnv.Handle, Handle, position);
            if (ret < 0)
                throw new System.Exception("SetPosition failed " + ret);

            // The native seek returns 0 when it completed at once and 1 when it continues in the
            // background; only the second case enters Seeking and waits for OnSeekComplete and
            // buffering to finish it. Either way the player is left Paused at the target, and
            // playback that was running is started again, at once here, once buffered there.
            if (ret == 0)
            {
                bool wasPlaying = (State == TransportState.Playing);
                State = TransportState.Paused;
                if (wasPlaying)
                    Play();
            }
            else if (ret == 1)
            {
                if (State == TransportState.Playing)
                {
                    m_playingPendingOnSeeking = true;
                }
                State = TransportState.Seeking;
            }
            else 
            {
                throw new System.InvalidProgramException();
            }
		}

        public void Step(int nbrOfSteps)
        {
            if (State == TransportState.Error || State == TransportState.InvalidState)
                throw new System.InvalidProgramException();

            // Moves by the given number of steps through the native player; the state is left
            // unchanged, and a nonzero result throws.
            int ret = MediaSDKPlayer_Step(Android.Runtime.JNIEnv.Handle, Handle, nbrOfSteps);
            if (ret != 0)
                throw new System.Exception("SetPosition failed " + ret);
        }

		public void SetVolume(float volume)
		{
		}

		public void Reset()
		{
            // Reset during an open is carried out once the open completes.
            if (bw != null && bw.IsBusy)
            {
                m_resetPending = true;
                return;
            }

            // In Error nothing is open natively, so there is nothing to shut down.
            if (State == TransportState.Error)
				return;

            // If the shutdown fails, the exception leaves the fields and State untouched.
            int ret = MediaSDKPlayer_Shutdown(Android.Runtime.JNIEnv.Handle, Handle);
			if (ret != 0)
				throw new System.Exception("Shutdown failed " + ret);

			m_videoWidth = 0;
			m_videoHeight = 0;
			// A seek's pending play and its frame don't carry over to the next open.
			m_playingPendingOnSeeking = false;
			m_videoFrameReady = false;

			State = TransportState.Error;
		}

		public void Release()
		{
            // Reset may only defer itself, in which case State is already Error from the open
            // still running.
            if (State != TransportState.Error)
				Reset();

			State = TransportState.Error;
		}

		public Surface surface
		{
			get { return m_surface; }
		}

		public string SourceUrl
		{
			get 
			{
                if (State == TransportState.Error)
					throw new System.InvalidProgramException();

                return m_sourceUrl;
			}
		}

		public long Position
		{
			get 
			{
                // Both Position and Duration report 0 instead of throwing when nothing usable is
                // open, which SeekTo relies on when clamping.
                if (State == TransportState.Error || State == TransportState.InvalidState)
					return 0;

                long currentPositionUsec = MediaSDKPlayer_GetPosition(Android.Runtime.JNIEnv.Handle, Handle);
                return currentPositionUsec;
			}
		}

		public long Duration
		{
			get 
			{
				if (State == TransportState.Error || State == TransportState.InvalidState)
					return 0;

                long durationUsec = MediaSDKPlayer_GetDuration(Android.Runtime.JNIEnv.Handle, Handle);
                return durationUsec;
			}
		}

		public int VideoWidth
		{
			get 
			{
				// Unlike Position, the size getters throw when nothing usable is open.
				if (State == TransportState.Error || State == TransportState.InvalidState)
					throw new System.InvalidProgramException();

                return m_videoWidth;
			}
		}

		public int VideoHeight
		{
			get 
			{
				if (State == TransportState.Error || State == TransportState.InvalidState)
					throw new System.InvalidProgramException();

                return m_videoHeight;
			}
		}

        private long USecsToReferenceTime(long useconds)
        {
            // Multiplies by 10, so 5 becomes 50.
            return useconds * 10;
        }

        private long ReferenceTimeToUSecs(long referenceTime)
        {
            // Integer division truncates, so 57 becomes 5.
            return referenceTime / 10;
        }

        /// <summary>
        /// Reads SourceUrl, so it throws InvalidProgramException if called while State is Error;
        /// LogError has the same precondition.
        /// </summary>
        private void LogInfo(string msg)
        {
            string back = " (Player: " + GetHashCode();
            string back2 = ", Src: " + this.SourceUrl + ")";
            Renmevik.Component.Media.Logger.Log(msg + back + back2 + " in thread " + Thread.CurrentThread.ManagedThreadId);
        }

        private void LogError(string msg)
        {
            string back = " (Player: " + GetHashCode();
            string back2 = ", Src: " + this.SourceUrl + ")";
            Android.Util.Log.Error("MediasSDKMediaPlayer", msg + back + back2+ " in thread " + Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Exposed to Java for the native side; it uses the external cache directory when the
        /// device has one, otherwise the internal cache.
        /// </summary>
        [Export]
        private Java.Lang.String GetCacheDir() 
        {
            File dir = m_context.ExternalCacheDir ?? m_context.CacheDir;
            return new Java.Lang.String(dir.Path);
        }

        [Export]
        private void OnError(Java.Lang.Integer errorCode)
        {
            if (OnMediaError != null)
            {
                // The Java Integer is unboxed by an explicit cast; Reason stays unset.
                ErrorEventArgs evtArg = new ErrorEventArgs((int)errorCode);
                OnMediaError(this, evtArg);
            }
        }

        [Export]
        private void OnEndOfStream()
        {
            if (OnMediaEndOfStream != null)
            {
                OnMediaEndOfStream(this, null);
            }
        }

        [Export]
        private void OnSeekComplete()
        {
            if (OnMediaSeekComplete != null)
            {
                OnMediaSeekComplete(this, null);
            }

            m_videoFrameReady = true;
        }

        [Export]
        private void OnBufferingProgress(long bufferingStartPosition, long bufferingCurrentPosition, long fileLength)
        {
            // A seek ends only when a frame is ready and the current buffering run covers at least
            // 1000000 units: start 2000000 and current 3500000 give 1500000, enough to leave
            // Seeking for Paused and start a pending play.
            if (m_videoFrameReady && bufferingCurrentPosition > bufferingStartPosition)
            {
                long bufferedDuration = bufferingCurrentPosition - bufferingStartPosition;
                if (bufferedDuration >= 1000000)
                {
                    if (State == TransportState.Seeking)
                        State = TransportState.Paused;
                    if (m_playingPendingOnSeeking)
                    {
                        m_playingPendingOnSeeking = false;
                        Play();
                    }
                }
            }

            // The update event fires on every call, whether or not the seek conditions above were
            // met.
            BufferingUpdateEventArgs evtArg = new BufferingUpdateEventArgs(bufferingStartPosition, bufferingCurrentPosition, fileLength);
            if (OnBufferingUpdate != null)
            {
                OnBufferingUpdate(this, evtArg);
            }
        }

        /// <summary>
        /// Runs on a worker thread; any exception becomes result -100, and every negative result
        /// destroys the native player before completion runs.
        /// </summary>
        private void AsyncConnection_DoWork(object sender, DoWorkEventArgs e)
        {
            ConnectionParams connectionParams = e.Argument as ConnectionParams;
            try
            {
                e.Result = MediaSDKPlayer_Create(Android.Runtime.JNIEnv.Handle, connectionParams.mHandle,
                    connectionParams.mSourcePath.Handle, connectionParams.mSurface.Handle, connectionParams.mWidth, connectionParams.mHeight);
            }
            catch (Exception)
            {
                e.Result = -100;
                MediaSDKPlayer_Destroy(Android.Runtime.JNIEnv.Handle, connectionParams.mHandle);
            }
            if ((int)e.Result < 0)
            {
                MediaSDKPlayer_Destroy(Android.Runtime.JNIEnv.Handle, connectionParams.mHandle);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this through the synchronization context captured by
        /// RunWorkerAsync, normally the thread that called OpenAsync.
        /// </summary>
        private void AsyncConnection_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A reset requested mid-open shuts the player down here; State stays Error and neither
            // OnMediaOpened nor OnMediaError fires.
            if (m_resetPending)
            {
                m_resetPending = false;
                MediaSDKPlayer_Shutdown(Android.Runtime.JNIEnv.Handle, Handle);
                return;
            }
            // e.Error is checked first because reading e.Result throws when the worker failed; a
            // result of -3, for example, gives InvalidState and an error event with code -3.
            if (e.Error != null || (int)e.Result < 0)
            {
                State = TransportState.InvalidState;
                ErrorEventArgs evtArg;
                if (e.Error != null)
                {
                    evtArg = new ErrorEventArgs(e.Error.HResult);
                }
                else
                {
                    evtArg = new ErrorEventArgs((int)e.Result);
                }
                if (OnMediaError != null)
                {
                    OnMediaError(this, evtArg);
                }
            }
            else
            {
                // 0 means the media opened ready at its start; 1 means it is still settling, so it
                // enters Seeking and waits on the same buffering path as a background seek.
                if ((int)e.Result == 0)
                {
                    State = TransportState.Paused;
                }
                else if ((int)e.Result == 1)
                {
                    State = TransportState.Seeking;
                }
                else
                {
                    throw new System.InvalidProgramException();
                }
                if (OnMediaOpened != null)
                {
                    OnMediaOpened(this, null);
                }
            }
        }

        private void AsyncConnection(ConnectionParams connectionParams)
        {
            // A fresh worker for each open; the field is kept so OpenAsync and Reset can see
            // whether an open is still running.
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(AsyncConnection_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AsyncConnection_RunWorkerCompleted);
            bw.RunWorkerAsync(connectionParams);
        }

        private Context m_context;
		private string m_sourceUrl;
		private Surface m_surface;
        private int m_videoWidth;
        private int m_videoHeight;
        private TransportState m_internalState;
        /// <summary>
        /// Set by OnSeekComplete and cleared by each seek and reset; gates the end of a Seeking
        /// state in OnBufferingProgress.
        /// </summary>
        private bool m_videoFrameReady;
        /// <summary>
        /// Set when Play arrives during a seek or a seek interrupts playback; consumed by
        /// OnBufferingProgress and cleared by Pause and Reset.
        /// </summary>
        private bool m_playingPendingOnSeeking;
        /// <summary>
        /// Set by Reset while an open is running, and consumed by the open's completion handler.
        /// </summary>
        private bool m_resetPending;

        private BackgroundWorker bw;
    }
}
