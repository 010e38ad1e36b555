/*
 * Records the screen and, optionally, microphone audio into an MP4 file through Android MediaCodec
 * encoders and a MediaMuxer. StartRecordPrivate creates the muxer and both encoders, then starts
 * worker threads. Video encoding drains a surface that DrawFrame renders into on the GL thread.
 * Audio recording fills a circular buffer with PCM that the audio encoding thread pulls through
 * QueueInputAudioSamples, and muxing writes encoded samples from a smart queue into the file.
 * Encoders return output through AddTrack and WriteEncodedSample under one lock. The state set by
 * SetState drives every loop: Stopping makes DrawFrame and the audio reader signal end of stream,
 * and the muxing thread waits for the other threads before finalising the file and reporting
 * RecordingStopped.
 */
using System;
using Android.Opengl;
using System.Threading;
using Java.Nio;
using Android.Media;
using Android.Views;
using Android.OS;
using Renmevik.Component.Media;
using Renmevik.Common;
using Renmevik.Component.MediaCore;
using Renmevik.Math;
using Android.Content;
using Renmevik.Component.MonoDroidMedia.Glx;
using Android.Hardware;
using System.Collections.Concurrent;
using System.Timers;
using Java.Util;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	/// <summary>
	/// Implementation of RecordingComponent for Xamarin/Xamarin framework using the Android frameworks MediaCodec and MediaMuxer.
	/// Sources recorded are:
	/// - Audio (from Microphone): recorded
	/// - Display: recorded
	/// </summary>
	internal class ScreenRecorder : DisposableObject, ILifecycleCallback, IVideoRecorder, IMediaMuxer, IAudioEncoderInputCallback, IFrameRenderer
	{
		#region Variables/Constructor/Destructor
		/// <summary>
		/// Subdirectory under the system temp path that GetTmpRecordingFilePath creates on demand.
		/// </summary>
		private String m_tempDirectoryName = "ScreenRecording";

		// Misc constants and variables
		private static int[] mSampleRates = new int[] { 44100, 22050, 11025, 8000 };

		public static string MIMETYPE_AUDIO_AAC = "audio/mp4a-latm";

		private IRecordingDocument m_recordingDocument;
		private ICaptureDocument m_captureDocument;

		/// <summary>
		/// Created on first read of MasterClock and kept for the recorder's lifetime.
		/// </summary>
		private IClock m_masterClock;

		private string m_recordingPath;
		private int m_videoWidth;
		private int m_videoHeight;
		private int m_keyFrameInterval;
		/// <summary>
		/// The desired rate comes from the encoding profile, the base rate from SetBaseFramerate,
		/// and the encoder rate and key frame interval in seconds are derived from both by
		/// UpdateEncoderFramerate.
		/// </summary>
		private double m_desiredEncodingFrameRate;
		private double m_baseFramerate;
		private double m_encoderFrameRate;
		private double m_iFrameIntervalSecs;
		private int m_videoKbps;
		private int m_audioSampleRate;
		private int m_audioChannelCount;
		private int m_bytesPerAudioSample;
		private int m_audioKbps;
		private bool m_isRecordingEnabled;
		private IOrientationProvider m_orientationProvider;
		private EglCore m_eglCore;
		private WindowSurface m_videoEncoderInputWindowSurface;
		private Surface m_videoEncoderInputSurface;
		private bool m_videoEncoderInputSurfaceCreated;
		private Rect2 m_surfaceRect;
		private VideoEncoder m_videoEncoder;
		private AudioEncoder m_audioEncoder;
		private MediaSampleSmartQueue m_mediaSampleSmartQueue;
		private MediaMuxer m_muxer;
		private bool m_isMuxerStarted;
		private ThreadManager m_threadManager;
		/// <summary>
		/// Presentation time of the last frame DrawFrame submitted; on stop it is copied to
		/// m_lastVideoSampleTimeSentToEncoderUs so WriteEncodedSample can recognise the final
		/// encoded video frame.
		/// </summary>
		private long m_videoSampleTimeSentToEncoderUs;
		private long m_audioSampleTimeSentToEncoderUs;
		private long m_audioSampleTimeSentToCircularBufferUs;
		private bool m_lastEncodedVideoSampleReceived;
		private bool m_lastEncodedAudioSampleReceived;
		private Thread m_videoEncodingThread;
		private Thread m_audioRecordingThread;
		private Thread m_audioEncodingThread;
		private Thread m_muxerThread;
		private LifecycleObserver m_lifecycleObserver;
		private bool m_wasRecordingBeforeSentToBackground;
		private AudioRecord m_audioRecord;
		private DateTime m_startRecordTime;
		/// <summary>
		/// Becomes true only when DrawFrame sees both audio and video ready; until then audio reads
		/// are dropped and no frame is drawn. It is cleared again when stopping.
		/// </summary>
		private bool m_isReallyRecording;
		private bool m_audioReadyForRecording;
		private bool m_videoReadyForRecording;
		/// <summary>
		/// Encoder input buffer dequeued but not yet filled; kept across QueueInputAudioSamples
		/// calls until enough audio has accumulated, then cleared with its index reset to -1.
		/// </summary>
		private ByteBuffer m_audioInputBuffer;
		private bool m_hasEnqueuedAudioEOS;
		private long m_totalAudioSamples;
		/// <summary>
		/// Number of tracks the muxer must receive before it starts: one for video plus one when
		/// microphone audio is recorded. AddTrack compares m_trackAddedCount against it.
		/// </summary>
		private int m_totalTrackCount;
		private int m_trackAddedCount;
		private bool m_recordingHasStarted;
		/// <summary>
		/// The segment duration is the time recorded since the last start or resume, and the total
		/// is the sum of closed segments. Both are nanoseconds and are summed by RecordedDuration.
		/// </summary>
		private long m_segmentRecordingDurationNs;
		private long m_totalRecordingDurationNs;
		/// <summary>
		/// State seen by the previous DrawFrame call; comparing it with the current state is how
		/// DrawFrame detects start, pause, resume and stop.
		/// </summary>
		private RecorderState m_lastState;
		/// <summary>
		/// Set by the video encoding thread when its loop ends; DrawFrame then releases the EGL
		/// window surface from the GL thread and signals
		/// m_videoEncoderInputWindowSurfaceReleasedEvent.
		/// </summary>
		private bool m_mustReleaseVideoEncoderInputWindowSurface;
		private int m_nextOutputFrameIndex;
		private RecorderState m_state = RecorderState.Idle;
		/// <summary>
		/// A value of -1 means no final timestamp is known yet, which keeps the last-sample test in
		/// WriteEncodedSample switched off for that media type.
		/// </summary>
		private long m_lastVideoSampleTimeSentToEncoderUs = -1;
		private long m_lastAudioSampleTimeSentToEncoderUs = -1;

		/// <summary>
		/// Wakes the muxing thread; set for each enqueued sample and when either source reaches end
		/// of stream.
		/// </summary>
		private AutoResetEvent m_sampleEnqueuedEvent = new AutoResetEvent (false);
		/// <summary>
		/// Handshake in which DrawFrame tells the video encoding thread that the window surface
		/// over the encoder's input surface is gone.
		/// </summary>
		private AutoResetEvent m_videoEncoderInputWindowSurfaceReleasedEvent = new AutoResetEvent (false);
		private AutoResetEvent m_recordingReallyStartedEvent = new AutoResetEvent (false);
		/// <summary>
		/// Holds the audio encoding thread until DoAudioRecord has created the audio encoder, or
		/// until the recording thread fails.
		/// </summary>
		private AutoResetEvent m_audioEncodingThreadEntryEvent = new AutoResetEvent (false);
		/// <summary>
		/// The three exit events are awaited together by DoMuxing before the muxer is released;
		/// without microphone audio the two audio ones are set directly at start.
		/// </summary>
		private AutoResetEvent m_videoEncodingThreadExitEvent = new AutoResetEvent (false);
		private AutoResetEvent m_audioRecordingThreadExitEvent = new AutoResetEvent (false);
		private AutoResetEvent m_audioEncodingThreadExitEvent = new AutoResetEvent (false);

		private int m_audioInputBufferIndex = -1;
		/// <summary>
		/// Byte buffer between the audio recording thread (writer) and QueueInputAudioSamples on
		/// the audio encoding thread (reader), constructed with a fixed capacity.
		/// </summary>
		private CircularBuffer2 m_circularBuffer = new CircularBuffer2 (1000000);
		/// <summary>
		/// Serialises AddTrack, WriteEncodedSample and SignalEndOfInput, which the video and audio
		/// encoder threads call concurrently.
		/// </summary>
		private object m_muxerLock = new object ();
		/// <summary>
		/// When true, samples wrap duplicates of codec buffers and return to per-type pools after
		/// muxing; when false, WriteEncodedSample copies each sample's bytes.
		/// </summary>
		private bool UseMediaSamplePool = true;
		private ObjectPool<MediaSample> m_videoSamplePool = new ObjectPool<MediaSample> (false);
		private ObjectPool<MediaSample> m_audioSamplePool = new ObjectPool<MediaSample> (false);
		/// <summary>
		/// long.MinValue marks that no zero frame time is set yet; DrawFrame takes the first
		/// eligible frame time as zero.
		/// </summary>
		private long m_zeroFrameTimeNs = long.MinValue;

		/// <summary>
		/// Microphone audio is recorded by default, and the lifecycle observer routes app pause and
		/// resume to OnPause and OnResume.
		/// </summary>
		public ScreenRecorder (ICaptureDocument captureDocument)
		{
			m_captureDocument = captureDocument;

			m_threadManager = new ThreadManager ();

			m_lifecycleObserver = new LifecycleObserver (this);

			RecordMicrophoneAudio = true;
		}

		/// <summary>
		/// Only the lifecycle observer is torn down here; encoders and muxer are released by
		/// Destroy or by the worker threads.
		/// </summary>
		protected override void DisposeDerived()
		{
			m_lifecycleObserver.Destroy ();
		}

		/// <summary>
		/// Releases whatever encoders and muxer are still held. A muxer release failure is
		/// swallowed, so the field is cleared in every case.
		/// </summary>
		public void Destroy()
		{
			if (m_videoEncoder != null) {
				m_videoEncoder.Destroy ();
				m_videoEncoder = null;
			}

			if (m_audioEncoder != null) {
				m_audioEncoder.Destroy ();
				m_audioEncoder = null;
			}

			if (m_muxer != null) {
				try{
					m_muxer.Release ();
				}catch(System.Exception)
				{
				}
				m_muxer = null;
			}

		}
		#endregion

		#region Lifecycle callbacks
		public void OnResume()
		{
			// Returning to the foreground after being backgrounded while recording or paused ends
			// the recording instead of resuming it. The flag is cleared first so later resumes do
			// nothing.
			if (m_wasRecordingBeforeSentToBackground) {
				Logger.LogInfo ("****** App is sent to foreground while recording -> Stop recording");

				m_wasRecordingBeforeSentToBackground = false;

				StopRecord (true);
			}
		}

		public void OnPause()
		{
			// If a recording is in progress, postpone is after resuming
			if (m_state == RecorderState.Recording) {
				Logger.LogInfo ("****** App is sent to background while recording -> Pause recording");

					m_wasRecordingBeforeSentToBackground = true;

					PauseRecord ();
			} else if (m_state == RecorderState.Paused) {
				Logger.LogInfo ("****** App is sent to background while recording was paused");

				m_wasRecordingBeforeSentToBackground = true;
			}
		}
		#endregion

		#region IRecorder
		public event MediaRecorderStateChangedHandler StateChanged;
		public event RecordingStoppedHandler RecordingStopped;

		public bool RecordMicrophoneAudio {
			get;
			set;
		}

		public ICaptureDocument CaptureDocument
		{
			get
			{
				return m_captureDocument;
			}
		}

		public IRecordingDocument RecordingDocument
		{
			get
			{
				return m_recordingDocument;
			}
		}

		public IClock MasterClock
		{
			get
			{
				if (m_masterClock == null) {
					m_masterClock = new Clock ();
				}

				return m_masterClock;
			}
		}

		public void StartRecord(IRecordingDocument recordingDocument)
		{
			Log("**** ScreenRecorder.StartRecord ****");

			// Calls are ignored unless Idle. Switching to StartingUp before the possibly deferred
			// start makes repeated calls return here.
			if (m_state != RecorderState.Idle) {
				return;
			}

			m_wasRecordingBeforeSentToBackground = false;

			SetState (RecorderState.StartingUp);

			StartRecordPrivate (recordingDocument, 0);
		}

		void StartRecordPrivate(IRecordingDocument recordingDocument, int retryCount)
		{
			// While recording is disabled, the start retries itself through the dispatcher every
			// 200 ms. With retryCount running 0 to 300, that gives 301 retries, about 60 seconds,
			// before ConfigurationError is reported and the state returns to Idle.
			if (!m_isRecordingEnabled) {
				Log("**** ScreenRecorder.StartRecordPrivate retryCount={0}", retryCount);
				if (retryCount > 300) {
					Log("**** StartRecordPrivate reporting error");

					var e = new MediaRecorderException(MediaRecorderErrorType.ConfigurationError);
					m_recordingDocument = recordingDocument;
					if (RecordingStopped != null) {
						RecordingStopped (this, 0, 0, e);
					}

					SetState(RecorderState.Idle);
				}
				else
				{
					ExtendedDispatcher.Dispatcher.TimedInvoke(200, new Action(() => {
						StartRecordPrivate(recordingDocument, retryCount+1);
					}));
				}
				return;
			}

			Log("********* ScreenRecorder.StartRecordPrivate Launching start to record process UseMediaSamplePool=" + this.UseMediaSamplePool);
			// Per-recording state is reset before any worker thread starts, because those threads
			// read these fields as soon as they run.
			m_recordingDocument = recordingDocument;
			m_lastState = RecorderState.Idle;
			m_mustReleaseVideoEncoderInputWindowSurface = false;
			m_totalTrackCount = 0;
			m_trackAddedCount = 0;
			m_isReallyRecording = false;
			m_videoReadyForRecording = false;
			m_audioReadyForRecording = false;
			m_lastVideoSampleTimeSentToEncoderUs = -1;
			m_lastAudioSampleTimeSentToEncoderUs = -1;
			m_videoSampleTimeSentToEncoderUs = 0;
			m_audioSampleTimeSentToEncoderUs = 0;
			m_audioSampleTimeSentToCircularBufferUs = 0;

			m_audioInputBufferIndex = -1;
			m_audioInputBuffer = null;
			m_hasEnqueuedAudioEOS = false;
			m_totalAudioSamples = 0;
			m_lastEncodedVideoSampleReceived = false;
			m_lastEncodedAudioSampleReceived = false;

			// Resetting events
			m_sampleEnqueuedEvent.Reset ();
			// Events left set by a previous recording are cleared so that no thread passes its
			// wait before the new recording signals it.
			m_videoEncoderInputWindowSurfaceReleasedEvent.Reset ();
			m_recordingReallyStartedEvent.Reset ();
			m_audioEncodingThreadEntryEvent.Reset ();
			m_videoEncodingThreadExitEvent.Reset ();
			m_audioRecordingThreadExitEvent.Reset ();
			m_audioEncodingThreadExitEvent.Reset ();

			m_threadManager.Reset();

			// Fills the size, rates and output path from the documents, throwing before the muxer
			// or encoders exist if the documents are unusable.
			SetRecordingParamsFromCaptureAndRecordingDocument();

			m_totalRecordingDurationNs = 0;
			m_segmentRecordingDurationNs = 0;

			// The muxer is created here but only started in AddTrack, once every encoder has
			// reported its output format.
			m_muxer = new MediaMuxer(m_recordingPath, MuxerOutputType.Mpeg4);
			m_isMuxerStarted = false;

			// Create VideoEncoder and Generate MediaFormat
			m_videoEncoder = new VideoEncoder(this, m_threadManager, 0.01);
			m_audioEncoder = new AudioEncoder (this, m_threadManager);

			// The video encoder returns the input Surface it will encode; DrawFrame later wraps it
			// in an EGL WindowSurface on the GL thread.
			var inputSurface = m_videoEncoder.Create (m_videoWidth, m_videoHeight, (float)m_encoderFrameRate, (float)m_iFrameIntervalSecs, m_videoKbps);
			m_videoEncoderInputSurface = inputSurface;
			m_videoEncoderInputSurfaceCreated = true;

			var minTimeBetweenResetsUs = Util.SecsToUs(0.5);
			var maxTimeBetweenResetsUs = Util.SecsToUs(0.3);
			// The queue is told how many tracks feed it: two with microphone audio, one without.
			m_mediaSampleSmartQueue = new MediaSampleSmartQueue (RecordMicrophoneAudio ? 2 : 1, minTimeBetweenResetsUs, maxTimeBetweenResetsUs);

			m_videoEncodingThread = new Thread (DoVideoEncoding); 
			m_videoEncodingThread.Name = "DoVideoEncoding";
			m_videoEncodingThread.Start ();
			m_totalTrackCount++;

			if (RecordMicrophoneAudio) {
				// The audio encoding thread starts first but blocks on its entry event until the
				// recording thread has created the audio encoder with the device's real format.
				m_audioEncodingThread = new Thread (DoAudioEncoding); 
				m_audioEncodingThread.Name = "DoAudioEncoding";
				m_audioEncodingThread.Start ();
				m_totalTrackCount++;

				m_audioRecordingThread = new Thread (DoAudioRecording); 
				m_audioRecordingThread.Name = "DoAudioRecording";
				m_audioRecordingThread.Start ();
			}

			m_muxerThread = new Thread (DoMuxing); 
			m_muxerThread.Name = "DoMuxing";
			m_muxerThread.Start ();

			m_recordingHasStarted = true;

			// If no audio processing will be done, cancel the audio processors wait events
			if (!RecordMicrophoneAudio) {
				m_audioEncodingThreadExitEvent.Set ();
				m_audioRecordingThreadExitEvent.Set ();
			}

			// Recording only means capture may begin; DrawFrame starts the real recording once
			// both sources report ready.
			SetState (RecorderState.Recording);

			Log("********* ScreenRecorder.StartRecordPrivate Launched all processes. State=Recording");

		}

		public void StopRecord(bool immediately)
		{
			// Only the state changes here; DrawFrame, the audio loop and the muxing thread react
			// to Stopping. The immediately argument has no effect on this path.
			SetState (RecorderState.Stopping);
		}

		public bool CanPauseRecord
		{
			get{
				// Pausing and resuming are only offered while recording or already paused.
				return m_state == RecorderState.Recording || m_state == RecorderState.Paused;
			}
		}

		public void PauseRecord()
		{
			// No state check is made here; DrawFrame closes the current segment when it next sees
			// Paused, and the audio loop stops writing.
			SetState (RecorderState.Paused);
		}

		public void ResumeRecord()
		{
			SetState (RecorderState.Recording);
		}

		public bool IsRecording
		{
			get
			{
				// Transitional states count as recording, so this is true from StartRecord until
				// the dispatcher returns the recorder to Idle.
				return m_state == RecorderState.StartingUp 
					|| m_state == RecorderState.Stopping 
					|| m_state == RecorderState.Recording 
					|| m_state == RecorderState.Paused;
			}
		}

		public RecorderState State
		{
			get{ 
				return m_state;
			}
		}

		public long RecordedDuration
		{
			get{ 
				// Outside Recording, Paused and Stopping the duration reads as 0; otherwise closed
				// segments plus the running segment, converted from nanoseconds to reference time.
				if (m_state != RecorderState.Recording && m_state != RecorderState.Paused && m_state != RecorderState.Stopping) {
					return 0;
				}

				long totalDurationNs = m_totalRecordingDurationNs + m_segmentRecordingDurationNs;
				// Convert from nanoseconds to reference time
				return Util.NsToReferenceTime (totalDurationNs);
			}
		}

		// Private function for changing the state of the recorder
		// and raising the StateChanged event.
		protected void SetState(RecorderState state)
		{
			// An unchanged state returns early, so StateChanged fires only on real transitions.
			// Worker threads also call this on errors, so handlers can run on non-UI threads.
			if (m_state == state) {
				return;
			}
			var prevState = m_state;
			Log("ScreenRecorder.SetState {0} -> {1}", prevState, state);

			m_state = state;

			if (StateChanged != null) {
				StateChanged (this, prevState, m_state);
			}
		}
		#endregion

		#region Muxing
		void SetRecordingParamsFromCaptureAndRecordingDocument()
		{
			if (m_captureDocument == null || m_captureDocument.CaptureDocumentOutputNodes == null || m_captureDocument.CaptureDocumentOutputNodes.Count == 0) {
				throw new MediaComponentException ("ScreenRecorder: m_captureDocument.CaptureDocumentOutputNodes invalid");
			}
			// Only the first output node is used, both here and when results are written back in
			// DoMuxing.
			ICaptureDocumentOutputNode node = m_captureDocument.CaptureDocumentOutputNodes [0];

			IVideoAudioEncodingProfile profile = node.EncodingProfile as IVideoAudioEncodingProfile;
			if (profile == null) {
				// A profile that is not a video and audio profile aborts setup with a plain
				// Exception.
				throw new Exception ();
			}

			// The document records the size and frame rate according to the phone's screen orientation.
			// If a surface orientation provided is available, this recorder expects the screen not to be rotated,
			// as it compute rotation itself.
			int orientation = 0;
			if (m_orientationProvider != null) {
				orientation = m_orientationProvider.GetOrientation ();
			}

			// Orientation 0 keeps the profile size; any other value swaps it, so a 720x1280
			// profile becomes a 1280x720 encoder size.
			bool isPortrait = (orientation == 0);

			if (isPortrait) {
				m_videoWidth = (int)profile.VideoSize.Width;
				m_videoHeight = (int)profile.VideoSize.Height;
			} else {
				m_videoWidth = (int)profile.VideoSize.Height;
				m_videoHeight = (int)profile.VideoSize.Width;
			}

			m_keyFrameInterval = profile.KeyFrameInterval;
			m_videoKbps = profile.VideoKbps;
			m_audioKbps = profile.AudioKbps;

			m_desiredEncodingFrameRate = profile.FrameRate.FramesPerSec;
			// Uses whatever base rate SetBaseFramerate stored before recording started.
			UpdateEncoderFramerate ();

			// The encoder-sized rectangle returned by GetViewPort and used by DrawFrame for the GL
			// viewport.
			m_surfaceRect = new Rect2 (0, 0, m_videoWidth, m_videoHeight);

			// Getting output file 
			if (m_recordingDocument == null) {
				throw new MediaComponentException ("ScreenRecorder: null recording document");
			}
			// The destination is looked up by the node Id; a missing map or key throws before
			// anything is created.
			if (m_recordingDocument.DestFileDescriptorMap == null || !m_recordingDocument.DestFileDescriptorMap.ContainsKey (node.Id)) {
				throw new MediaComponentException ("ScreenRecorder: the recording document does not contain proper destination file information");
			}

			RecordingDestFileDescriptor fileDescriptor = m_recordingDocument.DestFileDescriptorMap [node.Id];
			if (fileDescriptor == null) {
				throw new MediaComponentException ("ScreenRecorder: the recording document contains an empty destination file information");
			}

			var outputUri = fileDescriptor.DestPath;

			var outputPath = outputUri.LocalPath;

			// An existing file at the destination is deleted first; a failed deletion is only
			// logged, and the muxer is still pointed at the same path.
			try{
				if (System.IO.File.Exists(outputPath)) {
					Logger.LogInfo("ScreenRecorder: Erasing " + outputPath);
					System.IO.File.Delete (outputPath);
				}
			}catch(Exception e)
			{
				Logger.LogWarning (string.Format ("SceneRecorder.SetRecordingParamsFromCaptureAndRecordingDocument: could not erase {0}. ex={1}", outputPath, e));
			}

			m_recordingPath = outputPath;
		}

		protected string GetTmpRecordingFilePath()
		{
			// Each call creates the directory if needed and returns a new GUID-named .mp4 path, so
			// repeated calls never collide.
			string tmpDir = System.IO.Path.Combine (System.IO.Path.GetTempPath (), m_tempDirectoryName);
			if (!System.IO.Directory.Exists (tmpDir)) {
				System.IO.Directory.CreateDirectory (tmpDir);
			}
			string tmpFilePath = System.IO.Path.Combine (tmpDir, Guid.NewGuid ().ToString () + ".mp4");
			return tmpFilePath;
		}
		#endregion

		#region Sub-Thread encoding video/audio
		private void DoVideoEncoding(object parameters) {
			try {
				// Blocks for the whole encoding. On failure the video track is ended in the queue
				// so muxing does not wait for it, the state moves to Stopping, and the error is
				// recorded for the other loops.
				m_videoEncoder.DoEncodingLoopWithInputSurface ();		
			} 
			catch(Exception e)
			{
				Log("????????????????????????? ScreenRecorder.DoVideoEncoding e={0}", e.Message);

				SignalEndOfInput (m_videoEncoder.TrackIndex);

				SetState (RecorderState.Stopping);

				m_threadManager.HandleError (e);
			}

			// The encoder must not be destroyed while the EGL window surface built on its input
			// surface exists. This thread therefore asks DrawFrame, on the GL thread, to release
			// it and waits for the confirmation.
			m_mustReleaseVideoEncoderInputWindowSurface = true;

			Log("**********************");
			Log("**********************     ScreenRecorder.DoVideoEncoding exiting");
			Log("**********************");  

			m_videoEncoderInputWindowSurfaceReleasedEvent.WaitOne ();

			m_videoEncoder.Destroy ();
			m_videoEncoder = null;
			m_videoEncoderInputSurface = null;

			m_videoEncodingThreadExitEvent.Set ();
		}

		private void DoAudioEncoding(object parameters) {

			// Waits until DoAudioRecord has created the encoder; the encoding loop then repeatedly
			// calls back QueueInputAudioSamples on this object.
			m_audioEncodingThreadEntryEvent.WaitOne ();

			try {
				m_audioEncoder.DoEncodingLoopWithInputCallback (this);

			} 
			catch(Exception e)
			{
				Log("????????????????????????? ScreenRecorder.DoAudioEncoding e={0}", e.Message);

				SignalEndOfInput (m_audioEncoder.TrackIndex);

			    SetState (RecorderState.Stopping);

				m_threadManager.HandleError (e);
			}

			Log("**********************");
			Log("**********************     ScreenRecorder.DoAudioEncoding exiting");
			Log("**********************");  

			m_audioEncoder.Destroy ();
			m_audioEncoder = null;

			m_audioEncodingThreadExitEvent.Set ();
		}

		private void DoAudioRecording(object parameters) {
			try {
				DoAudioRecord(parameters);
			} 
			catch(Exception e)
			{
				Log("????????????????????????? ScreenRecorder.DoAudioRecording e={0}", e.Message);

				// On failure the AudioRecord is stopped and released, and the audio encoding
				// thread's entry event is set so that thread is not left blocked forever.
				if (m_audioRecord != null) {
					try { m_audioRecord.Stop (); } catch (Exception) { }
					m_audioRecord.Release ();
					m_audioRecord = null;
				}

				m_audioEncodingThreadEntryEvent.Set ();

				SetState (RecorderState.Stopping);

				m_threadManager.HandleError (e);
			}

			Log("**********************");
			Log("**********************     ScreenRecorder.DoAudioRecording exiting");
			Log("**********************");  

			m_audioRecordingThreadExitEvent.Set ();
		}
		#endregion

		#region Audio Recording (Android AudioRecord)
		/// <summary>
		/// Formats and channel layouts tried by FindAudioRecord, preferred option first.
		/// </summary>
		Encoding[] mAudioFormats = new Encoding[] {Encoding.Pcm16bit, Encoding.Pcm8bit};
		ChannelIn[] mChannelConfigs = new ChannelIn[] {ChannelIn.Stereo, ChannelIn.Mono};

		// Choose a sample rate and return an AudioRecord object
		public AudioRecord FindAudioRecord() {
			foreach (int rate in mSampleRates) {
				foreach (Encoding format in mAudioFormats) {
					foreach (ChannelIn channel in mChannelConfigs) {
						try {
							Log("Attempting rate " + rate + "Hz, bits: " + format + ", channel: "
								+ channel);
							var minBufferSize = AudioRecord.GetMinBufferSize (rate, channel, format);

							if (minBufferSize != AudioRecord.ErrorBadValue) {
								// Init capture from default audio source
								AudioRecord recorder = new AudioRecord(AudioSource.Default,
									rate,
									channel,
									format,
									minBufferSize);
								if (recorder.State == Android.Media.State.Initialized) {
									return recorder;
								}
							}

						} catch (Exception) {
						}
					}
				}
			}
			return null;
		}

		private void DoAudioRecord(object obj)
		{
			Process.SetThreadPriority (Android.OS.ThreadPriority.UrgentAudio);

			// Capture is requested as 16-bit stereo from the microphone, with the internal buffer
			// set to the minimum size the device reports.
			m_audioSampleRate = 44100;         // 44.1kHz
			int channelConfiguration = (int)ChannelIn.Stereo;

			var minBufferSize = AudioRecord.GetMinBufferSize (m_audioSampleRate, (Android.Media.ChannelIn)channelConfiguration, Android.Media.Encoding.Pcm16bit);

			var audioRecordInternalBufferSize = minBufferSize;

			var audioRecord = new AudioRecord(Android.Media.AudioSource.Mic, m_audioSampleRate, (Android.Media.ChannelIn)channelConfiguration, Android.Media.Encoding.Pcm16bit, audioRecordInternalBufferSize);
			if (audioRecord.State != Android.Media.State.Initialized) {
				Log("?????????? AudioRecord: Init failed. audioRecord.State={0}", audioRecord.State);

				audioRecord.Release ();
				throw new MediaRecorderException(MediaRecorderErrorType.AudioRecord, String.Format("audioRecord.State={0}", audioRecord.State));
			}

			m_audioRecord = audioRecord;

			// Updating parameters after Init: (actions may happen after Init)
			m_audioChannelCount = m_audioRecord.ChannelCount;
			m_bytesPerAudioSample = m_audioChannelCount * ((m_audioRecord.Format.Encoding == Android.Media.Encoding.Pcm16bit) ? 2 : 1);
			m_audioSampleRate = m_audioRecord.SampleRate;

			// The encoder is created here, not at start, because it needs the recorder's actual
			// rate and channel count; the entry event then releases the encoding thread.
			m_audioEncoder.Create(m_audioSampleRate, m_audioChannelCount, m_audioKbps);
			m_audioEncodingThreadEntryEvent.Set ();

			m_circularBuffer.Reset (null, 0);

			double currentPresentationTimeSecs = 0;
			// Duration of one read. For example, a 3584-byte buffer at 44100 Hz and 4 bytes per
			// frame gives 3584 / 176400, about 0.0203 s.
			double deltaPresentationTimeSecs = audioRecordInternalBufferSize / (double)(m_audioSampleRate * m_bytesPerAudioSample);

			int readBufferSize = minBufferSize;
			byte[] buffer= new byte[readBufferSize];

			audioRecord.StartRecording();
			Log(">>>>>>>>> AudioRecord: Started recording. audioRecordInternalBufferSize={0}", audioRecordInternalBufferSize);

			// Warming up (discarding first samples)
			var n1 = audioRecord.Read(buffer, 0, readBufferSize);
			var n2 = audioRecord.Read(buffer, 0, readBufferSize);
			var n3 = audioRecord.Read(buffer, 0, readBufferSize);

			// Audio is reported ready only after the warm-up reads are discarded, so DrawFrame's
			// real start waits for at least that much capture.
			m_audioReadyForRecording = true;

			int totalReadBytes = 0;

			int totalReadBytesSent = 0;
			bool isFirstRead = false;

			double recordingStartTimeReadSec = 0;

			m_startRecordTime = System.DateTime.Now;

			for ( ; ;) 
			{
				// Reads happen on every pass whatever the state, so the device buffer keeps
				// draining. Data is kept only while Recording and really recording, dropped while
				// paused, and the loop ends on Stopping or on any thread's error.
				var readBytes= audioRecord.Read(buffer, 0, readBufferSize); 
				if (readBytes != readBufferSize) {
					Log ("AudioRecord: UNEXPECTED: readBytes={0} readBufferSize={1}", readBytes, readBufferSize);
				}

				if (Util.Prob ()) {
					throw new Exception ("ScreenRecorder.AudioRecord error");
				}

				var state = m_state;

				if (state == RecorderState.Recording) {

					if (m_isReallyRecording) {

						if (!isFirstRead) {
							Log ("**************  AudioRecord.DoAudioRecord start to write to circular buffer");
							isFirstRead = true;
						}

						// The audio clock advances only for blocks actually written, so paused
						// periods leave no gap in the audio timeline.
						var audioSampleTimeSentToCircularBufferUs = Util.SecsToUs (currentPresentationTimeSecs);
						m_audioSampleTimeSentToCircularBufferUs = audioSampleTimeSentToCircularBufferUs;
						m_circularBuffer.Write (buffer);
						currentPresentationTimeSecs += deltaPresentationTimeSecs;

						totalReadBytesSent += buffer.Length;
					}
				} else if (state == RecorderState.Paused) {
					if (isFirstRead) {
						Log ("**************  AudioRecord.DoAudioRecord starting pause");
						isFirstRead = false;

					}
				} else if (state == RecorderState.Stopping) {

					Log ("**************  AudioRecord.DoAudioRecord stopping recording");

					break;
				}

				if (m_threadManager.Error != null) {
					Log ("**************  AudioRecord.DoAudioRecord EXITING m_threadManager.Error != null");
					break;
				}

				// Wall time since the loop began; it is used only to log the measured sample rate.
				recordingStartTimeReadSec = (System.DateTime.Now - m_startRecordTime).TotalSeconds;

				totalReadBytes += readBytes;
			}


			// Closing the buffer lets QueueInputAudioSamples flush what remains and then end the
			// audio stream.
			m_circularBuffer.Close ();

			// Measured rate for the log; for example, 1,764,000 bytes read in 10 s at 4 bytes per
			// frame is 44100 frames per second.
			var actualAudioRecordSampleRate = totalReadBytes / m_bytesPerAudioSample / recordingStartTimeReadSec;

			audioRecord.Stop ();
			audioRecord.Release ();
			audioRecord = null;
			m_audioRecord = null;

			Log(">>>>>>>>>>>>>>>>>>>>> AudioRecord: Stopped recording samplesPerSec={0}", actualAudioRecordSampleRate);



		}
		#endregion

		#region Audio Encoding (Android AudioEncoder)


		public void QueueInputAudioSamples(MediaCodec encoder)
		{
			// Runs repeatedly from the audio encoder's loop and does nothing after end of stream.
			// An input buffer is dequeued with a 1 µs timeout only when there is data or the
			// buffer is closed, and it is held until a full buffer's worth is available or input
			// has closed.
			if (m_circularBuffer != null && !m_hasEnqueuedAudioEOS) {
				var isClosedAndDrained = m_circularBuffer.IsClosedAndDrained;
				var availableReadSize = m_circularBuffer.AvailableReadSize;
				var isClosed = m_circularBuffer.IsClosed;

				if (m_audioInputBuffer == null && (availableReadSize > 0 || isClosed)) {
					var index = encoder.DequeueInputBuffer (1);
					if (index >= 0) {
						m_audioInputBuffer = encoder.GetInputBuffer (index);
						m_audioInputBufferIndex = index;
					}
				}

				if (m_audioInputBuffer != null) {
					var bufferCapacity = m_audioInputBuffer.Capacity ();
					var bufferLimit = m_audioInputBuffer.Limit ();
					var bufferPosition = m_audioInputBuffer.Position ();
					// A held input buffer must still be at position 0; otherwise
					// InvalidOperationException is thrown.
					if (bufferPosition != 0) {
						throw new InvalidOperationException ();
					}

					var availableSizeToRead = m_circularBuffer.AvailableReadSize;
					if (availableSizeToRead >= bufferCapacity || m_circularBuffer.IsClosed) {
						// Timestamps come from the count of frames already queued, not from wall
						// time. After 88200 frames at 44100 Hz, the next buffer is stamped
						// 2,000,000 µs.
						var audioStartPresentationTimeSecs = ((double)m_totalAudioSamples / (double)m_audioSampleRate);
						var audioSampleTimeSentToEncoderUs = Util.SecsToUs (audioStartPresentationTimeSecs);
						var readBytes = m_circularBuffer.Read (m_audioInputBuffer, true);

						// The buffer flags stay None; end of stream goes to the encoder through
						// SignalEndOfInputStream below, with the same timestamp.
						var flags = MediaCodecBufferFlags.None;
						if (m_circularBuffer.IsClosedAndDrained) {
							Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> IsClosedAndDrained, enqueueing EOS m_audioInputBufferIndex={0} audioOutputTimeUs={1} {2:F3}", m_audioInputBufferIndex, audioSampleTimeSentToEncoderUs, ExtractorMediaPlayer.USecsToSeconds(audioSampleTimeSentToEncoderUs));
							m_hasEnqueuedAudioEOS = true;
						}


						m_audioSampleTimeSentToEncoderUs = audioSampleTimeSentToEncoderUs;

						encoder.QueueInputBuffer (m_audioInputBufferIndex, 0, readBytes, audioSampleTimeSentToEncoderUs, flags);


						// Bytes are turned into sample frames, so 4096 bytes at 4 bytes per frame
						// adds 1024 to the running total.
						var readSamples = readBytes / m_bytesPerAudioSample;
						m_totalAudioSamples += readSamples;

						m_audioInputBuffer = null;
						m_audioInputBufferIndex = -1;

						// On the final buffer the muxer is woken and the last timestamp is stored
						// so WriteEncodedSample can recognise the matching encoded audio sample.
						if (m_hasEnqueuedAudioEOS) {
							m_sampleEnqueuedEvent.Set ();

							m_lastAudioSampleTimeSentToEncoderUs = audioSampleTimeSentToEncoderUs;
							m_audioEncoder.SignalEndOfInputStream(audioSampleTimeSentToEncoderUs);

							Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> m_hasEnqueuedAudioEOS m_lastAudioSampleTimeSentToEncoderUs={0}", m_lastAudioSampleTimeSentToEncoderUs);
						}
					}
				}
			}
		}
		#endregion

		#region Muxing Encoded Audio Video Samples into file
		private void DoMuxing(object parameters)
		{
			try {

				// Waiting for one sample to create encoder
				m_sampleEnqueuedEvent.WaitOne ();

				for (; ;) {
					MediaSample mediaSampleToMux = null;
					// Drains everything queued, writing each sample to its track and returning
					// pooled samples to the pool of their media type.
					while ((mediaSampleToMux = m_mediaSampleSmartQueue.DequeueMediaSample()) != null) {
						m_muxer.WriteSampleData (mediaSampleToMux.TrackIndex, mediaSampleToMux.Buffer, mediaSampleToMux.BufferInfo);

						if (UseMediaSamplePool) {
							if (mediaSampleToMux.MediaType == MediaType.Video) {
								m_videoSamplePool.ReleaseObject (mediaSampleToMux);
							} else {
								m_audioSamplePool.ReleaseObject (mediaSampleToMux);
							}
						}
					}

					// The loop ends normally when the queue reports every track fully dequeued, or
					// early on any thread's error; otherwise it waits up to 40 ms for the next
					// sample.
					if (m_mediaSampleSmartQueue.IsAllDequeued) {
						break;
					}

					if (m_threadManager.Error != null) {
						Log ("**************  AudioRecord.DoMuxing EXITING m_threadManager.Error != null");
						break;
					}

					// Waiting for next sample
					int timeWaitMs = 40;

					m_sampleEnqueuedEvent.WaitOne (timeWaitMs);
				}


				// Reached only on normal loop exit; an exception skips stopping the muxer but
				// still runs the cleanup below.
				m_muxer.Stop ();

			} 
			catch(Exception e)
			{
				Log("????????????????????????? ScreenRecorder.DoMuxing e={0}", e);

				SetState (RecorderState.Stopping);

				m_threadManager.HandleError(e);

			}

			if (m_threadManager.Error != null) {
				Log ("**********************     ScreenRecorder.DoMuxing exiting ERRORTHREAD={0} ERROR={1}", m_threadManager.ErrorThreadName, m_threadManager.Error);
			} else if (m_threadManager.IsCancelRequested ()) {
				Log ("**********************     ScreenRecorder.DoMuxing exiting, CANCELLED BY USER");
			} else {
				Log ("**********************     ScreenRecorder.DoMuxing exiting, SUCCESSFULLY FINISHED WRITING");
			}

			// Releasing the muxer waits for all three worker threads; the audio events are preset
			// when no microphone audio is recorded.
			WaitHandle[] waitHandles = new WaitHandle[] { m_videoEncodingThreadExitEvent, m_audioEncodingThreadExitEvent, m_audioRecordingThreadExitEvent };

			Log ("**********************     ScreenRecorder.DoMuxing exiting, waiting for other threads to terminate");
			WaitHandle.WaitAll(waitHandles);

			try{
				m_muxer.Release ();
			}catch(Exception)
			{
			}
			m_muxer = null;

			// Storing recording results into recording document:
			ICaptureDocumentOutputNode node = m_captureDocument.CaptureDocumentOutputNodes [0];
			RecordingDestFileDescriptor fileDescriptor = m_recordingDocument.DestFileDescriptorMap [node.Id];

			// Creating media properties
			var frameRate = new FrameRate (m_encoderFrameRate);

			var properties = new Renmevik.Library.Base.MediaProperties ();
			properties.AverageTimePerFrame = frameRate.AverageTimePerFrameRoundedAsLong;
			properties.FrameRateNumerator = frameRate.Numerator;
			properties.FrameRateDenominator = frameRate.Denominator;
			var recordedSize = new System.Windows.Size (m_videoWidth, m_videoHeight);
			// The stored size is the encoder size after the destination's orientation transform is
			// applied.
			var recordedTransformedSize = fileDescriptor.VideoOrientation.GetTransformedSize (recordedSize);
			properties.Width = (int)recordedTransformedSize.X;
			properties.Height = (int)recordedTransformedSize.Y;
			// Duration comes from the accumulated segment total; for example, 12.5 s of
			// nanoseconds converted to reference time.
			long recordedDuration = Util.NsToReferenceTime(m_totalRecordingDurationNs);
			properties.Duration = recordedDuration;
			properties.PixelAspectRatio = 1;
			properties.FrameType = Renmevik.Library.Base.MediaProperties.FrameTypeKind.non_stereoscopic_3d;

			fileDescriptor.OutputMediaProperties = properties;

			Log("**********************     ScreenRecorder RecordedDuration={0:F3} Size={1}x{2} Framerate={3:F4}", TimeConversion.ReferenceTimeToSeconds(recordedDuration), properties.Width, properties.Height, m_encoderFrameRate);

			// The error is read before dispatching. RecordingStopped and the return to Idle run on
			// the dispatcher, with a null error for a normal or cancelled finish.
			var exc = m_threadManager.Error;
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (RecordingStopped != null) {
					RecordingStopped (this, 0, recordedDuration, exc);
				}
				SetState (RecorderState.Idle);
			}));

			// After the recording, GetViewPort returns an invalid rectangle.
			m_surfaceRect = Rect2.Invalid ();

			if (UseMediaSamplePool) {
				m_videoSamplePool.Clear ();
				m_audioSamplePool.Clear ();
			}

			Log("**********************");
			Log("**********************     ScreenRecorder.DoMuxing exiting");
			Log("**********************");  
		}
		#endregion

		#region IMediaMuxer
		public int AddTrack(MediaType mediaType, MediaFormat format)
		{
			// Each encoder calls this once its output format is known. The muxer's track index is
			// returned, and the muxer starts when the last expected track arrives, which is the
			// second call when microphone audio is recorded.
			lock (m_muxerLock) {

				int trackAdded = m_muxer.AddTrack (format);

				m_trackAddedCount++;

				if (m_trackAddedCount == m_totalTrackCount) {
					m_isMuxerStarted = true;
					m_muxer.Start ();
				}

				return trackAdded;
			}
		}

		public void WriteEncodedSample(MediaType mediaType, int trackIndex, ByteBuffer outputBuffer, MediaCodec.BufferInfo bufferInfo)
		{
			// Called from encoder threads for every encoded output buffer; the lock keeps pool
			// access and queue order consistent between video and audio.
			lock (m_muxerLock) {

				var sampleTimeUs = bufferInfo.PresentationTimeUs;

				// Perform a duplicate to rewind the buffer (MediaCodec owns the buffer, so we cannot rewind it)
				ByteBuffer bufferDuplicated = outputBuffer.Duplicate ();
				bufferDuplicated.Rewind ();

				MediaSample mediaSample;
				// In pooling mode the sample wraps the duplicate, which shares the codec's memory
				// rather than copying it.
				if (UseMediaSamplePool) {
					if (mediaType == MediaType.Video) {
						mediaSample = m_videoSamplePool.RequestObject ();
					} else {
						mediaSample = m_audioSamplePool.RequestObject ();
					}
					mediaSample.Update (mediaType, trackIndex, bufferDuplicated, bufferInfo);
				} else {
					// NOT POOLING MODE:
					// EXTRA STEP: copy bytes.
					byte[] bytes = new byte[bufferInfo.Size];
					bufferDuplicated.Get (bytes);
					ByteBuffer bufferCopy = ByteBuffer.Allocate (bufferInfo.Size);
					bufferCopy.Put (bytes);
					bufferCopy.Rewind ();

					MediaCodec.BufferInfo bufferInfoCopy = new MediaCodec.BufferInfo ();
					bufferInfoCopy.Set (bufferInfo.Offset,  bufferInfo.Size, bufferInfo.PresentationTimeUs, bufferInfo.Flags);

					mediaSample = new MediaSample (mediaType, trackIndex, bufferInfoCopy, bufferCopy);

					if ((bufferInfoCopy.Flags & MediaCodecBufferFlags.EndOfStream) != 0) {
						throw new Exception ("ScreenRecorder.WriteEncodedSample: bufferInfoCopy.Flags & Android.Media.MediaCodecBufferFlags.EndOfStream");
					}
					bufferInfoCopy.Flags &= ~(Android.Media.MediaCodecBufferFlags.EndOfStream);
				}

				bool isLastSample = false;
				// A sample within 10 µs of the final timestamp recorded at end of input counts as
				// last. With a final video time of 5,000,000 µs, 5,000,005 is last and 5,000,020
				// is not.
				const int NumMicrosecondsOfDeviationInLastFrame = 10;
				var lastVideoSampleDetectedSentToEncoderUs = m_lastVideoSampleTimeSentToEncoderUs;
				var lastAudioSampleDetectedSentToEncoderUs = m_lastAudioSampleTimeSentToEncoderUs;
				if (mediaType == MediaType.Video && lastVideoSampleDetectedSentToEncoderUs >= 0 && System.Math.Abs(sampleTimeUs - lastVideoSampleDetectedSentToEncoderUs) < NumMicrosecondsOfDeviationInLastFrame) {
					Log("@@@@@@@@@@@@@@@@@@@@@@@ ScreenRecorder.WriteEncodedSample: m_lastEncodedVideoSampleReceived = true lastVideoSampleTimeSentToEncoderUs={0}", lastVideoSampleDetectedSentToEncoderUs);
					isLastSample = true;
					m_lastEncodedVideoSampleReceived = true;
				}
				else if (mediaType == MediaType.Audio && lastAudioSampleDetectedSentToEncoderUs >= 0 && System.Math.Abs(sampleTimeUs - lastAudioSampleDetectedSentToEncoderUs) < NumMicrosecondsOfDeviationInLastFrame) {
					Log("@@@@@@@@@@@@@@@@@@@@@@@ ScreenRecorder.WriteEncodedSample: m_lastEncodedAudioSampleReceived = true lastAudioSampleTimeSentToEncoderUs={0}", lastAudioSampleDetectedSentToEncoderUs);
					isLastSample = true;
					m_lastEncodedAudioSampleReceived = true;
				}
				if (isLastSample) {
					Log("@@@@@@@@@@@@@@@@@@@@@@@ ScreenRecorder.WriteEncodedSample: isLastSample for {0} sammpleTime={1}", mediaType, mediaSample.SampleTimeUs);
				}


				// The sample and its last-sample flag go to the smart queue, and the muxing thread
				// is woken to drain it.
				m_mediaSampleSmartQueue.EnqueueMediaSample (mediaSample, isLastSample);
				m_sampleEnqueuedEvent.Set ();
			}
		}

		public void SignalEndOfInput(int trackIndex)
		{
			lock (m_muxerLock) {
				// Used by the encoder error paths to end a track in the queue without a final
				// sample.
				m_mediaSampleSmartQueue.SignalEndOfInput (trackIndex);
			}
		}

		/// <summary>
		/// m_muxerLock must be locked before accessing IsMuxerStarted.
		/// </summary>
		public bool IsMuxerStarted
		{
			get{ 
				return m_isMuxerStarted; 
			}
		}
		#endregion

		#region public members
		public void EnableRecording(bool enable)
		{
			// StartRecordPrivate polls this flag and retries until it becomes true.
			m_isRecordingEnabled = enable;
		}

		public void SetOrientationProvider(IOrientationProvider orientationProvider)
		{
			m_orientationProvider = orientationProvider;
		}

		/// <summary>
		/// Expecting the EglCore that should be used by the VideoEncoder.
		/// OpenGL calls should be made from the EglCore thread.
		/// </summary>
		/// <param name="eglCore">Egl core.</param>
		public void SetEglCore(EglCore eglCore)
		{
			// A different EGL core invalidates the window surface built on the old one, so it is
			// released. DrawFrame recreates it on the next Recording frame while the encoder input
			// surface exists.
			if (eglCore != m_eglCore) {
				if (m_videoEncoderInputWindowSurface != null) {
					m_videoEncoderInputWindowSurface.release ();
					m_videoEncoderInputWindowSurface = null;
				}
				m_eglCore = eglCore;
			}
		}

		public void SetBaseFramerate(double baseFramerate)
		{
			// Only stored; it affects the encoder rate at the next UpdateEncoderFramerate, which
			// runs during recording setup.
			if (baseFramerate == m_baseFramerate) {
				return;
			}

			m_baseFramerate = baseFramerate;
		}

		void UpdateEncoderFramerate()
		{
			// Picks the base rate divided by a whole number d = floor(base / desired + 0.1). Base
			// 60 and desired 25 give ratio 2.4, d 2 and 30 fps; base 59.94 and desired 30 give
			// 29.97 fps. The key frame interval in seconds is frames over rate, so 30 at 30 fps is
			// 1 s.
			double desiredEncodingFrameRate = m_desiredEncodingFrameRate;
			// With no base rate set, the desired rate is used as it is.
			if (m_baseFramerate == 0) {
				m_encoderFrameRate = desiredEncodingFrameRate;
				m_iFrameIntervalSecs = (double)m_keyFrameInterval / m_encoderFrameRate;
				return;
			}

			// A zero desired rate with a base rate set keeps the previously derived values.
			if (desiredEncodingFrameRate == 0) {
				return;
			}

			double ratio = m_baseFramerate / desiredEncodingFrameRate;

			var d = System.Math.Floor (ratio + 0.1);
			m_encoderFrameRate = m_baseFramerate / d;

			m_iFrameIntervalSecs = (double)m_keyFrameInterval / m_encoderFrameRate;
		}

		public double GetFramerate()
		{
			var state = m_state;
			// Reports 0 while Idle or Paused.
			if (state == RecorderState.StartingUp || state == RecorderState.Recording || state == RecorderState.Stopping) {
				return m_encoderFrameRate;
			}
			return 0;
		}

		/// <summary>
		/// The size of the video the drawing device will have to use
		/// Available after DrawingDevice.Init.
		/// </summary>
		/// <returns>The view port.</returns>
		public Rect2 GetViewPort()
		{
			// Valid from recording setup until muxing ends.
			return m_surfaceRect;
		}

		/// <summary>
		/// Draws the drawingDevice with the right box. filBufferCallback will be called when bitmapbuffer will have to fill the buffer.
		/// It is supposed that the drawing will happen onto the given surface.
		/// </summary>
		/// <param name="drawingDevice">Drawing device.</param>
		/// <param name="viewBox">View box.</param>
		/// <param name="frameTimeNanoSecs">Frame time nano secs.</param>
		public bool DrawFrame(IGlDrawingDevice drawingDevice, IGlFillBufferCallback fillBufferCallback, Rect2 viewBox, long frameTimeNanoSecs)
		{
			// Called on the GL thread for each display frame, returning true only when a frame
			// went to the encoder. Output time is closed segments plus time since the segment's
			// zero. A 1.0 to 4.0 s segment followed by a resume at 10.0 s puts a 10.5 s frame at
			// 3.5 s.
			var state = m_state;
			if (state != RecorderState.Recording && state != RecorderState.Stopping)
			{
				// If state was changed from Recording to Paused, account 
				if (state == RecorderState.Paused && m_lastState == RecorderState.Recording) {
					// The first paused frame closes the running segment, adding its frame time
					// minus the segment zero to the total.
					var pauseSegmentRecordingDurationNs = frameTimeNanoSecs - m_zeroFrameTimeNs;
					m_totalRecordingDurationNs += pauseSegmentRecordingDurationNs;
					m_segmentRecordingDurationNs = 0;
					Log("ScreenRecorder detected Pause. segmentRecordingDurationNs={0} m_totalRecordingDurationNs={1}", Util.NsToSecs (pauseSegmentRecordingDurationNs), Util.NsToSecs (m_totalRecordingDurationNs));
				}

				m_lastState = state;
				return false;
			}

			if (state == RecorderState.Recording && m_lastState == RecorderState.Paused) {
				Log("ScreenRecorder detected Resume");
				// Resuming starts a new segment at this frame's time.
				m_zeroFrameTimeNs = frameTimeNanoSecs;
				m_segmentRecordingDurationNs = 0;
				Log ("ScreenRecorder detected Resume. m_totalRecordingDurationNs={0}", Util.NsToSecs (m_totalRecordingDurationNs));
			}

			if (state == RecorderState.Recording) {
				// The window surface is created lazily here on the GL thread; the timeline is
				// reset and video is marked ready.
				if (m_videoEncoderInputWindowSurface == null && m_videoEncoderInputSurface != null) {
					Log ("ScreenRecorder detected Start. Creating m_videoEncoderInputWindowSurface");

					m_videoEncoderInputWindowSurface = new WindowSurface (m_eglCore, m_videoEncoderInputSurface, true);

					// Reset the presentation semantics
					m_zeroFrameTimeNs = frameTimeNanoSecs;
					m_nextOutputFrameIndex = 0;
					m_totalRecordingDurationNs = 0;
					m_segmentRecordingDurationNs = 0;
					m_videoReadyForRecording = true;
				}

				// Only really start recording when the first frames are available on both audio and video sources.
				if (!m_isReallyRecording) {
					// Both sources are ready, so the timeline restarts at this frame; audio also
					// starts at zero because writes to the circular buffer begin at the same
					// moment.
					if (m_videoReadyForRecording && m_audioReadyForRecording) {
						Log ("ScreenRecorder detected video and audio ready. ************************ Starting real recording ************************");
						// Reset the presentation semantics
						m_zeroFrameTimeNs = frameTimeNanoSecs;
						m_nextOutputFrameIndex = 0;
						m_totalRecordingDurationNs = 0;
						m_segmentRecordingDurationNs = 0;

						m_isReallyRecording = true;
					} else {
						m_lastState = state;
						// Not yet recording really: ignore drawing of this Frame
						return false;
					}
				}
			}

			// Updating current timestamp
			if (m_zeroFrameTimeNs == long.MinValue) {
				// Falls back to the current frame when no zero time was set on any earlier path.
				m_zeroFrameTimeNs = frameTimeNanoSecs;
			}

			var currentFrameRecordingDurationNs = frameTimeNanoSecs - m_zeroFrameTimeNs;

			// Detecting end
			if (state != RecorderState.Recording) {

				// The first Stopping frame after Recording or Paused closes any running segment,
				// clears the real-recording flag, wakes the muxer and ends the video input at the
				// last submitted timestamp.
				if (m_lastState == RecorderState.Recording || m_lastState == RecorderState.Paused) {
					Log ("ScreenRecorder signaling video input EOS to encoder");

					// If last state was recording, and last position was recording, add to the 
					if (m_lastState == RecorderState.Recording) {
						var lastSegmentRecordingDurationNs = frameTimeNanoSecs - m_zeroFrameTimeNs;
						m_totalRecordingDurationNs += lastSegmentRecordingDurationNs;
						m_segmentRecordingDurationNs = 0;
						Log ("ScreenRecorder detected Stop. segmentRecordingDurationNs={0} m_totalRecordingDurationNs={1}", Util.NsToSecs (lastSegmentRecordingDurationNs), Util.NsToSecs (m_totalRecordingDurationNs));
					}
					else{
						Log ("ScreenRecorder detected Stop while paused. m_totalRecordingDurationNs={0}", Util.NsToSecs (m_totalRecordingDurationNs));
					}

					m_isReallyRecording = false;
					m_sampleEnqueuedEvent.Set ();
					m_lastVideoSampleTimeSentToEncoderUs = m_videoSampleTimeSentToEncoderUs;
					m_videoEncoder.SignalEndOfInputStream (m_lastVideoSampleTimeSentToEncoderUs);

				} else if (m_mustReleaseVideoEncoderInputWindowSurface) {
					if (m_videoEncoderInputWindowSurface != null) {
						m_videoEncoderInputWindowSurface.release ();
						m_videoEncoderInputWindowSurface = null;
					}

					m_mustReleaseVideoEncoderInputWindowSurface = false;
					m_videoEncoderInputWindowSurfaceReleasedEvent.Set ();
				}


				m_lastState = state;
				return false;
			}

			// Nanoseconds are turned into microseconds for the encoder timestamp; for example,
			// 3,500,000,000 ns becomes 3,500,000 µs.
			var outputFrameTimeNanoSecs = m_totalRecordingDurationNs + currentFrameRecordingDurationNs;
			var outputFrameTimeUs = outputFrameTimeNanoSecs / 1000;

			// The viewport always matches the encoder size, not the on-screen view.
			GLES20.GlViewport(0, 0, (int)m_surfaceRect.Width, (int)m_surfaceRect.Height);

			m_videoEncoderInputWindowSurface.makeCurrent ();

			// Clear the whole surface
			GLES20.GlClear(GLES20.GlColorBufferBit);

			drawingDevice.SetView (m_surfaceRect, viewBox);			// Not mandatory; encoder has the same dimensions as the source

			fillBufferCallback.GlFillBuffer ();

			// Stored so the stop path can tell the encoder which timestamp is last.
			m_videoSampleTimeSentToEncoderUs = outputFrameTimeUs;

			// In glBufferDrawing mode, we need to set custom presentation time
			m_videoEncoderInputWindowSurface.setPresentationTime (outputFrameTimeUs * 1000);

			m_videoEncoderInputWindowSurface.swapBuffers ();

			m_nextOutputFrameIndex++;

			// The segment counts the current frame plus one frame interval. At 30 fps, a frame 2.0
			// s into a segment gives about 2.0333 s.
			var exactFrameTimeSecs = 1 / m_encoderFrameRate;
			m_segmentRecordingDurationNs = currentFrameRecordingDurationNs + Util.SecsToNs (exactFrameTimeSecs);

			m_lastState = state;

			return true;
		}

		private void Log(string format, params object[] args)
		{
			// Every message goes through string.Format before being logged at info level.
			string message = string.Format (format, args);
			Logger.LogInfo (message);
		}
		#endregion
	}
}
