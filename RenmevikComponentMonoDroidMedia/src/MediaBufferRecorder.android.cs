/*
 * Records the contents of a shared circular media buffer into an MP4 file with the Android
 * MediaMuxer, taking video and, if the source has it, audio. The constructor connects to the
 * buffer source named by the first capture device. StartRecord then opens the muxer and starts a
 * video consumer thread, an optional audio consumer thread and a muxing thread. The consumer
 * threads copy buffer elements into MediaSample objects and push them onto a shared smart queue,
 * and the muxing thread drains that queue into the file. A stop records the producer index each
 * consumer must reach. When the threads finish, the muxing thread either restarts after a
 * recording error or fills in the output media properties, raises RecordingStopped and sets the
 * state back to Ready.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.MediaCore;
using Renmevik.Library.Base;


using Android.Media;
using Java.Nio;
using Android.Views;
using AndroidX.Lifecycle;
using System.Reflection.PortableExecutable;
using System.IO;
using Android.OS;
using System.Text.Json;

namespace Renmevik.Component.MonoDroidMedia {
	public class MediaBufferRecorder : DisposableObject, IVideoRecorder, ILifecycleCallback {

		/// <summary>
		/// Shared between the consumer threads, which enqueue into it, and the muxing thread, which
		/// dequeues from it; it is rebuilt on each StartRecordPrivate with one track, or two when
		/// audio is present.
		/// </summary>
		private MediaSampleSmartQueue m_mediaSampleSmartQueue;
		private MediaMuxer m_muxer;
		private ThreadManager m_threadManager;

		private LifecycleObserver m_lifecycleObserver;
		/// <summary>
		/// Number of tracks the smart queue is built for: 1 for video only, 2 when an audio buffer
		/// with a sample store is present.
		/// </summary>
		private int m_totalTrackCount;
		private string m_recordingPath;
		/// <summary>
		/// Set by DisposeDerived; the muxing thread reads it to skip the automatic restart and to
		/// end in Uninitialized instead of Ready.
		/// </summary>
		private bool m_shutdownRequested;
		/// <summary>
		/// Only drives the log message in OnResume; recording is never interrupted by going to the
		/// background.
		/// </summary>
		private bool m_wasRecordingBeforeSentToBackground;

		private bool m_recordingHasStarted = false;
		/// <summary>
		/// First exception raised by either consumer thread, kept by ManageRecordingError; a
		/// non-null value makes the muxing thread take the give-up or restart path instead of the
		/// normal finish.
		/// </summary>
		private Exception m_recordingError = null;


		private ICaptureDocument m_captureDocument;
		private IRecordingDocument m_recordingDocument;
		private RecorderState m_state;
		private IClock m_masterClock;

		///////////////////////////////////////////
		private long m_maxWrittenVideoPresentationTime;
		/// <summary>
		/// Highest written presentation times, relative to the first key frame, updated only by the
		/// muxing thread and read by RecordedDuration and the final duration calculation.
		/// </summary>
		private long m_maxWrittenAudioPresentationTime;

		private Thread m_videoRecordingThread;
		private Thread m_audioRecordingThread;
		private Thread m_muxerThread;
		/// <summary>
		/// Auto-reset: the WaitAll at the end of DoMuxing consumes both exit events, so each
		/// recording run starts with them cleared.
		/// </summary>
		private AutoResetEvent m_videoRecordingThreadExitEvent = new AutoResetEvent(false);
		private AutoResetEvent m_audioRecordingThreadExitEvent = new AutoResetEvent(false);
		public bool RetryOnFail { get; set; } = true;
		/// <summary>
		/// Set after every enqueue; DoMuxing blocks on it for the first sample and then polls it
		/// with a 40 ms timeout between drains.
		/// </summary>
		private AutoResetEvent m_sampleEnqueuedEvent = new AutoResetEvent(false);

		/// <summary>
		/// When true, samples come from the per-track pools and go back to them once written, and
		/// the pools are cleared after a successful recording.
		/// </summary>
		private bool UseMediaSamplePool = true;
		private ObjectPool<MediaSample> m_videoSamplePool = new ObjectPool<MediaSample>(false);
		private ObjectPool<MediaSample> m_audioSamplePool = new ObjectPool<MediaSample>(false);

		private ConsumerRegistrationToken m_videoRecordRegistrationToken;
		private ConsumerRegistrationToken m_audioRecordRegistrationToken;
		private object m_muxerLock = new object();
		private object m_recordingErrorLock = new object();
		/// <summary>
		/// Manual-reset event registered with both buffer consumers through AddEventToConsumer;
		/// StopRecordPrivate sets it when the stop must not wait for further elements.
		/// </summary>
		private EventWaitHandle m_stopRecordEvent;
		/// <summary>
		/// Set by the audio thread when it finishes; the video thread waits on it before releasing
		/// its own consumer registration.
		/// </summary>
		private EventWaitHandle m_audioRecordCompletedEvent;
		/// <summary>
		/// Gates the audio thread until the video thread has chosen the starting key frame and set
		/// m_startRecordingPresentationTime.
		/// </summary>
		private EventWaitHandle m_videoRecordStartedEvent;

		/// <summary>
		/// Producer index at which each consumer thread stops: -1 means no stop requested, 0
		/// (immediate stop) ends the loop after the current element.
		/// </summary>
		private long m_stopVideoRecordIndex = -1;
		private long m_stopAudioRecordIndex = -1;
		private IMediaCircularBufferAccessor m_videoBuffer;
		private IMediaSampleStore m_videoSampleStore;
		private IMediaCircularBufferAccessor m_audioBuffer;
		private IMediaSampleStore m_audioSampleStore;
		/// <summary>
		/// Guards buffer and muxer setup in StartRecordPrivate against the stop-index calculation
		/// in StopRecordPrivate.
		/// </summary>
		private object m_lock = new object();
		private IMediaBufferSourceAccessor m_bufferSource;

		/// <summary>
		/// Buffer presentation time of the first recorded key frame; both threads subtract it so
		/// video and audio share a timeline that starts at zero.
		/// </summary>
		private long m_startRecordingPresentationTime = long.MinValue;
		private long m_lastEnqueuedVideoPresentationTime = long.MinValue;
		private long m_maxEnqueuedVideoPresentationTime = long.MinValue;
		/// <summary>
		/// Identifiers passed to RestoreMediaSample for each track's sample store.
		/// </summary>
		private Guid m_videoSampleAccessId = Guid.NewGuid();
		private Guid m_audioSampleAccessId = Guid.NewGuid();
		private long m_lastAudioSamplePresentationTime = -1;

		public event MediaRecorderStateChangedHandler StateChanged;
		public event RecordingStoppedHandler RecordingStopped;


		/// <summary>
		/// Connects right away, so construction throws a MediaRecorderException when the document
		/// has no buffer capture device or the buffer cannot be found, and otherwise leaves the
		/// recorder in Ready.
		/// </summary>
		public MediaBufferRecorder(ICaptureDocument captureDocument) {
			State = RecorderState.Initializing;
			m_captureDocument = captureDocument;

			m_threadManager = new ThreadManager();
			m_lifecycleObserver = new LifecycleObserver(this);

			ConnectToSource();
		}

		/// <summary>
		/// Stops a running recording immediately, then sets the shutdown flag, which the muxing
		/// thread reads once it ends to choose Uninitialized over Ready and to skip any restart.
		/// </summary>
		protected override void DisposeDerived() {
			m_lifecycleObserver.Destroy();

			if (State == RecorderState.Recording) {
				StopRecordPrivate(true);
			}

			m_shutdownRequested = true;
		}

		public ICaptureDocument CaptureDocument => m_captureDocument;

		public IRecordingDocument RecordingDocument => m_recordingDocument;

		/// <summary>
		/// Reports elapsed recorded time only while Recording or Stopping and once a start key
		/// frame is known. With audio it averages the two tracks, for example 10.0 s video and 9.8
		/// s audio give 9.9 s.
		/// </summary>
		public long RecordedDuration {
			get {
				if (State != RecorderState.Recording && State != RecorderState.Stopping)
				{
					return 0;
				}

				if (m_startRecordingPresentationTime == long.MinValue)
				{
					return 0;
				}

				long maxWrittenPts = m_maxWrittenVideoPresentationTime;
				if (m_audioBuffer != null)
				{
					maxWrittenPts = (m_maxWrittenVideoPresentationTime + m_maxWrittenAudioPresentationTime) / 2;
				}
				return maxWrittenPts;
			}
		}

		/// <summary>
		/// Unlike what happens for package recording, when the device is sent to background or resumed while recording
		/// the media buffer recorder just continues recording uninterrupted. There is no guarantee that the packet that 
		/// was received when the device is put into background is actually stored in the stream, but this detection is 
		/// useful for logging
		/// </summary>
		public void OnResume() {
			// Only clears the flag set by OnPause and logs; no recording state changes here.
			if (m_wasRecordingBeforeSentToBackground)
			{
				Logger.LogInfo("****** MediaBufferRecorder.OnResume: App is sent to foreground while recording. Recording continues.");
				//App was sent to the background while recording was in progress. 
				//Package recorder Must stop recording when sent to background
				//For circular buffer recording we mustn't stop it
				m_wasRecordingBeforeSentToBackground = false;
			}
		}

		/// <summary>
		/// Unlike what happens for package recording, when the device is sent to background the circular buffer recorder just continues recording uninterrupted
		/// </summary>
		public void OnPause() {
			// Paused never occurs for this recorder, since PauseRecord throws, but it is flagged
			// the same way as Recording.
			if (m_state == RecorderState.Recording)
			{
				Logger.LogInfo("****** MediaBufferRecorder.OnPause: App is sent to background while recording");
				m_wasRecordingBeforeSentToBackground = true;
			}
			else if (m_state == RecorderState.Paused)
			{
				Logger.LogInfo("****** App is sent to background while recording was paused");
				m_wasRecordingBeforeSentToBackground = true;
			}
		}

		public RecorderState State {
			get {
				return m_state;
			}
			private set {
				// Every state change goes through SetState, which raises StateChanged on the
				// calling thread, so that may be a caller thread, the muxing thread or the
				// dispatcher.
				SetState(value);
			}
		}

		/// <summary>
		/// Requires a destination descriptor for the first output node, otherwise it throws. Any
		/// existing destination file is deleted first; if the delete fails it only logs a warning.
		/// The state check comes after that deletion.
		/// </summary>
		public void StartRecord(IRecordingDocument recordingDocument) {
			m_recordingDocument = recordingDocument;

			ICaptureDocumentOutputNode outputNode = m_captureDocument.CaptureDocumentOutputNodes[0];
			if (!recordingDocument.DestFileDescriptorMap.ContainsKey(outputNode.Id))
			{
				throw new MediaComponentException("MediaBufferRecorder.StartRecord: !recordingDocument.DestFileDescriptorMap.ContainsKey(outputNode.Id)");
			}
			RecordingDestFileDescriptor destFileDescriptor = recordingDocument.DestFileDescriptorMap[outputNode.Id];
			if (destFileDescriptor == null)
			{
				throw new MediaComponentException("MediaBufferRecorder.StartRecord: destFileDescriptor == null");
			}

			//REMOVE FILE
			Uri path = destFileDescriptor.DestPath;
			string path2 = path.LocalPath;
			try
			{
				if (File.Exists(path2))
				{
					Logger.LogInfo("MediaBufferRecorder.StartRecord: erasing " + path2);
					File.Delete(path2);
				}
			}
			catch (Exception ex)
			{
				Logger.LogWarning(string.Format("MediaBufferRecorder.StartRecord: could not erase {0}. ex={1}", path2, ex));
			}

			if (State != RecorderState.Ready)
			{
				throw new MediaComponentException("MediaBufferRecorder.StartRecord: this.State != Media.RecorderState.Ready");
			}

			m_wasRecordingBeforeSentToBackground = false;

			// DoMuxing disposes and clears m_bufferSource after a successful recording, so a
			// second recording has to reconnect here, which also sets the state back to Ready.
			if (m_bufferSource == null)
			{
				ConnectToSource();
			}

			StartRecordPrivate(path2);
			// The state becomes Recording only after the threads are started; if
			// StartRecordPrivate throws, the state stays Ready.
			State = RecorderState.Recording;
		}

		public void StopRecord(bool stopImmediately = false) {
			// A graceful stop is accepted only while Recording; while Stopping, only an immediate
			// stop is passed on, which ends a graceful stop still in progress.
			if (State == RecorderState.Recording || (State == RecorderState.Stopping && stopImmediately))
			{
				StopRecordPrivate(stopImmediately);
				State = RecorderState.Stopping;
			}
		}

		/// <summary>
		/// Pausing is not supported: PauseRecord and ResumeRecord both throw.
		/// </summary>
		public bool CanPauseRecord => false;


		public void PauseRecord() {
			throw new NotImplementedException("MediaBufferRecorder.Pause");
		}
		public void ResumeRecord() {
			throw new NotImplementedException("MediaBufferRecorder.ResumeRecord");
		}

		/// <summary>
		/// Compares only the first capture device's path, using ordinal string equality; false when
		/// the document or its device list is missing or empty.
		/// </summary>
		public bool HasCaptureDevice(string captureDevicePath) {
			if (m_captureDocument != null && m_captureDocument.CaptureDevices != null && m_captureDocument.CaptureDevices.Count >= 1)
			{
				ICaptureDevice captureDevice = m_captureDocument.CaptureDevices[0];
				if (captureDevice != null)
				{
					string path = captureDevice.Path;
					if (path == captureDevicePath)
					{
						return true;
					}
				}
			}
			return false;
		}

		public IClock MasterClock {
			get {
				// Created lazily on first access and reused afterwards.
				if (m_masterClock == null)
				{
					m_masterClock = new Clock();
				}
				return m_masterClock;
			}
		}

		/// <summary>
		/// Uses only the first capture device, whose path must start with the buffer scheme under
		/// invariant-culture comparison, and looks it up in the shared MediaBufferSourcePool.
		/// </summary>
		private void ConnectToSource() {
			if (m_captureDocument == null || m_captureDocument.CaptureDevices == null || m_captureDocument.CaptureDevices.Count < 1)
			{
				throw new MediaRecorderException(MediaRecorderErrorType.RecordingNoCaptureDevice, "MediaBufferRecorder: Invalid capture document. No capture device specified.");
			}
			//normally we have 1 input!!!
			ICaptureDevice captureDevice = m_captureDocument.CaptureDevices[0];
			if (!captureDevice.Path.StartsWith(MediaDescriptor.BufferScheme, StringComparison.InvariantCulture))
			{
				throw new MediaRecorderException(MediaRecorderErrorType.FilterGraphInvalidSetup, "MediaBufferRecorder: Only _buffer_ capture devices are supported.");
			}

			string path = captureDevice.Path;
			m_bufferSource = MediaBufferSourcePool.Instance.GetMediaBufferSource(path);
			if (m_bufferSource == null)
			{
				throw new MediaRecorderException(MediaRecorderErrorType.BufferSourceNotFound, $"BufferVideoElement. Buffer with path {path} not found");
			}
			((IRefCountedDisposable)m_bufferSource).AddRef();
			if (!(m_bufferSource is IVideoBufferSource))
			{
				throw new MediaRecorderException(MediaRecorderErrorType.BufferSourceInitialization, "The buffer source is not of the expected type. Only IMediaBufferSource<IMediaBufferElement> is currently supported.");
			}

			//set the Media.RecorderState to indicate that the MediaBufferRecorder is now connected
			State = RecorderState.Ready;
		}

		private void SetState(RecorderState value) {
			// Setting the current state again raises no event.
			if (value == m_state)
			{
				return;
			}

			// RecordedDuration is read before m_state changes, so the logged duration reflects the
			// old state, for example 0 when leaving Ready.
			long recordedDuration = RecordedDuration;
			RecorderState oldState = m_state;
			m_state = value;

			Logger.LogInfo("MediaBufferRecorder.State=" + m_state);
			Logger.LogInfo("MediaBufferRecorder.State.set. RecordedDuration=" + recordedDuration);

			if (StateChanged != null)
			{
				StateChanged(this, oldState, m_state);
			}
		}

		/// <summary>
		/// Builds the queue and muxer under m_lock, resets the per-run stop indices, error and
		/// events, then starts the threads. It is also the restart path that DoMuxing calls after a
		/// recording error.
		/// </summary>
		private void StartRecordPrivate(string path) {
			Logger.LogInfo("***********************");
			Logger.LogInfo("*********************** MediaBufferRecorder.StartRecordPrivate " + path);
			Logger.LogInfo("***********************");

			lock (m_lock)
			{
				if (m_bufferSource == null)
				{
					return;
				}
				// A video buffer, a video sample store and an AMVideoFormat are all required;
				// audio is optional.
				IVideoBufferSource videoBufferSource = m_bufferSource as IVideoBufferSource;
				m_videoBuffer = videoBufferSource?.VideoBuffer as IMediaCircularBufferAccessor;
				if (m_videoBuffer == null)
				{
					Logger.LogError($"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning a null buffer");
					throw new MediaRecorderException(MediaRecorderErrorType.BufferSourceInitialization, $"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning a null buffer");
				}

				m_videoSampleStore = videoBufferSource?.VideoSampleStore;
				if (m_videoSampleStore == null)
				{
					Logger.LogError($"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning a null video sample store");
					throw new MediaRecorderException(MediaRecorderErrorType.BufferSourceInitialization, $"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning a null video sample store");
				}

				//configure the source
				AMVideoFormat videoFormat = videoBufferSource.VideoFormat as AMVideoFormat;
				if (videoFormat == null)
				{
					throw new MediaRecorderException(MediaRecorderErrorType.BufferSourceInitialization, $"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning an invalid video format");
				}

				m_totalTrackCount = 1;
				AMAudioFormat audioFormat = null;

				//configure the optional audio source
				IAudioBufferSource audioBufferSource = m_bufferSource as IAudioBufferSource;
				// Audio is used only when the source also exposes a circular audio buffer, which
				// then also needs a sample store.
				m_audioBuffer = audioBufferSource?.AudioBuffer as IMediaCircularBufferAccessor;
				if (m_audioBuffer != null)
				{
					audioFormat = audioBufferSource.AudioFormat as AMAudioFormat;

					m_audioSampleStore = audioBufferSource?.AudioSampleStore;
					if (m_audioSampleStore == null)
					{
						Logger.LogError($"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning a null audio sample store");
						throw new MediaRecorderException(MediaRecorderErrorType.BufferSourceInitialization, $"BufferVideoElement. Buffer with path {m_bufferSource.Path} is returning a null audio sample store");
					}

					m_totalTrackCount = 2;
				}

				// The smart queue depth limits in microseconds, 0.5 s maximum and 0.3 s minimum;
				// IsTooLong on this queue is what makes the consumer threads sleep.
				long maxQueueDepth = Util.SecsToUs(0.5);
				long minQueueDepth = Util.SecsToUs(0.3);
				m_mediaSampleSmartQueue = new MediaSampleSmartQueue(m_totalTrackCount, maxQueueDepth, minQueueDepth);

				m_muxer = new MediaMuxer(path, MuxerOutputType.Mpeg4);

				// Tracks are added video first, then audio, so the muxer indices are 0 and 1,
				// matching the trackIndex values the consumer threads hard-code.
				m_muxer.AddTrack(videoFormat.FullMediaFormat);
				if (audioFormat != null)
				{
					m_muxer.AddTrack(audioFormat.FullMediaFormat);
				}

				// The muxer is started before any thread exists, so the muxing thread can write as
				// soon as the first sample is queued.
				m_muxer.Start();
			}

			m_recordingPath = path;
			// Resetting the stop indices to -1 is required: after an immediate stop they are 0,
			// and the new threads would otherwise end after their first element.
			m_stopVideoRecordIndex = -1;
			m_stopAudioRecordIndex = -1;
			// Clearing the error here stops a restart from immediately retrying again on the
			// previous failure.
			m_recordingError = null;
			m_stopRecordEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
			m_stopRecordEvent.Reset();
			m_videoRecordStartedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
			m_videoRecordStartedEvent.Reset();

			m_videoRecordingThread = new Thread(DoVideoRecording);
			m_videoRecordingThread.Name = "MediaBufferVideoRecording";
			m_videoRecordingThread.Start();
			if (m_audioBuffer != null)
			{
				// The audio completion event is created only with audio; without it the video
				// thread does not wait at exit.
				m_lastAudioSamplePresentationTime = -1;
				m_audioRecordCompletedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
				m_audioRecordCompletedEvent.Reset();
				m_audioRecordingThread = new Thread(DoAudioRecording);
				m_audioRecordingThread.Name = "MediaBufferAudioRecording";
				m_audioRecordingThread.Start();
			}
			// The muxing thread starts last and blocks until the first sample is enqueued.
			m_muxerThread = new Thread(DoMuxing);
			m_muxerThread.Name = "MediaBufferMuxing";
			m_muxerThread.Start();

			m_recordingHasStarted = true;

			// Without audio there is no thread to set this exit event, so it is set here so that
			// the WaitAll in DoMuxing can complete.
			if (m_audioBuffer == null)
			{
				m_audioRecordingThreadExitEvent.Set();
			}


		}

		/// <summary>
		/// Turns a stop request into per-track stop indices: the current producer index for a
		/// graceful stop, or 0 for an immediate one. Each consumer thread stops once its consumer
		/// index reaches its value.
		/// </summary>
		private void StopRecordPrivate(bool immediate) {

			Logger.LogInfo($"***********************");
			Logger.LogInfo($"*********************** MediaBufferRecorder.StopRecordPrivate m_startRecordingPresentationTime={ToSec(m_startRecordingPresentationTime):F3}   m_maxWrittenVideoPresentationTime={ToSec(m_maxWrittenVideoPresentationTime):F3}   m_lastEnqueuedVideoPresentationTime={ToSec(m_lastEnqueuedVideoPresentationTime):F3}");
			uint startIndex = (uint)m_videoBuffer.NativePositionToIndex(m_videoBuffer.SpanIn);
			long startPos = m_videoBuffer.IndexToNativePosition((int)m_videoBuffer.ProducerIndex);
			Log($"m_videoBuffer.SpanIn        ={ToSec(m_videoBuffer.SpanIn):F3} startIndex   ={startIndex}");
			Log($"m_videoBuffer.ProducerPos   ={ToSec(startPos):F3} ProducerIndex={m_videoBuffer.ProducerIndex}");
			Logger.LogInfo($"***********************");

			bool stopImmediately = immediate;
			lock (m_lock)
			{
				if (m_videoBuffer == null)
				{
					return;
				}

				long stopVideoIndex = m_videoBuffer.ProducerIndex;
				m_stopVideoRecordIndex = immediate ? 0 : stopVideoIndex;
				long stopPos = m_videoBuffer.IndexToNativePosition((int)m_stopVideoRecordIndex);
				Logger.LogInfo($"*********************** MediaBufferRecorder.StopRecordPrivate m_stopVideoRecordIndex={m_stopVideoRecordIndex} stopPos={ToSec(stopPos):F3}");

				if (m_audioBuffer != null)
				{
					long stopAudioIndex = m_audioBuffer.ProducerIndex;
					m_stopAudioRecordIndex = immediate ? 0 : stopAudioIndex;
					Logger.LogInfo($"*********************** MediaBufferRecorder.StopRecordPrivate m_stopAudioRecordIndex={m_stopAudioRecordIndex}");
				}

				// For a graceful stop, the stop index equals the producer index just read, so the
				// difference is 0 unless the producer advanced between the two reads. The stop
				// event is therefore normally set here too, not only for immediate stops.
				if (m_videoBuffer.ProducerIndex - m_stopVideoRecordIndex < 1 || (m_audioBuffer != null && (m_audioBuffer.ProducerIndex - m_stopAudioRecordIndex) < 1))
				{
					stopImmediately = true;
					Logger.LogInfo($"*********************** MediaBufferRecorder.StopRecordPrivate MUST STOP IMMEDIATELY");
				}

				if (stopImmediately && m_stopRecordEvent != null)
				{
					m_stopRecordEvent.Set();
				}
			}
		}

		/// <summary>
		/// Runs on its own thread for the whole recording. It writes queued samples until the queue
		/// reports all tracks dequeued, then waits for the consumer threads and releases the muxer.
		/// Finally it chooses a restart, a give-up notification or the normal completion.
		/// </summary>
		private void DoMuxing(object parameters) {
			//writes the media samples, in the correct order, into the destination file, using the AndroidMediaMuxer
			//The function waits for the media samples to be available. If the source is buffer based, the function
			//waits for the media samples to be computed in parallel by the source buffer management thread.
			long maxPermittedAudioGap = TimeConversion.SecondsToReferenceTime(1d);
			long lastWrittenAudioPresentationTime = 0;

			try
			{
				//wait for the first few samples to accumulate
				m_sampleEnqueuedEvent.WaitOne();

				while (true)
				{
					MediaSample mediaSample = null;
					while ((mediaSample = m_mediaSampleSmartQueue.DequeueMediaSample()) != null)
					{
						// Scales the sample's microsecond time by ten to reference time, the unit
						// of maxPermittedAudioGap and of the written-time fields.
						long pts = mediaSample.SampleTimeUs * 10;
						long duration = mediaSample.SampleDuration;
						// lastWrittenAudioPresentationTime starts at 0, so an audio stream whose
						// first sample lies more than 1 s after the start key frame is also padded
						// from the start.
						if (mediaSample.MediaType == MediaType.Audio && (pts - lastWrittenAudioPresentationTime) > maxPermittedAudioGap)
						{
							Log("           GAP DETECTED lastWrittenAudioPresentationTime = {0:F3} mediaSample={1}", TimeConversion.ReferenceTimeToSeconds(lastWrittenAudioPresentationTime), mediaSample);
							//if there is a gap in the audio we must fill with empty samples
							if (duration <= 0)
							{
								//if we don't know the duration of the expected sample we pass some value computed empirically
								duration = TimeConversion.SecondsToReferenceTime(0.0232199);
							}
							long pts3 = lastWrittenAudioPresentationTime + duration;
							MediaCodec.BufferInfo bufferInfo = mediaSample.BufferInfo;
							// Pads a gap longer than 1 s by writing copies of the current sample's
							// data every duration step. Example with the 0.0232199 s default: last
							// written 2.0 s, next sample 3.5 s. Copies go at 2.023 s onward while
							// pts3 + 0.046 s stays below 3.5 s, which gives 62 copies before the
							// real sample.
							while (pts3 + duration * 2 < pts)
							{
								MediaCodec.BufferInfo bufferInfo2 = new MediaCodec.BufferInfo();
								bufferInfo2.Set(
									 bufferInfo.Offset,
									 bufferInfo.Size,
									 pts3 / 10,
									 0);
								m_muxer.WriteSampleData(mediaSample.TrackIndex, mediaSample.Buffer, bufferInfo2);
								// WriteSampleData reads the ByteBuffer, so it is rewound to make
								// the next copy and the real write read the same data again.
								mediaSample.Buffer.Rewind();

								pts3 += duration;
							}
							Log($"           GAP written all fake samples, soon writing regular sample {TimeConversion.ReferenceTimeToSeconds(pts):F3}");
						}

						m_muxer.WriteSampleData(mediaSample.TrackIndex, mediaSample.Buffer, mediaSample.BufferInfo);

						switch (mediaSample.MediaType)
						{
							case MediaType.Video:
								m_maxWrittenVideoPresentationTime = System.Math.Max(m_maxWrittenVideoPresentationTime, pts);
								break;
							case MediaType.Audio:
								m_maxWrittenAudioPresentationTime = System.Math.Max(m_maxWrittenAudioPresentationTime, pts);
								lastWrittenAudioPresentationTime = m_maxWrittenAudioPresentationTime;
								break;
						}

						// The sample goes back to its pool only after the muxer has written it.
						if (UseMediaSamplePool)
						{
							//this ensures minimal memory usage during the writing loop
							if (mediaSample.MediaType == MediaType.Video)
							{
								m_videoSamplePool.ReleaseObject(mediaSample);
							}
							else
							{
								m_audioSamplePool.ReleaseObject(mediaSample);
							}
						}
					}
					// The smart queue reports all dequeued only once every track has signalled end
					// of input, so a temporarily empty queue just waits another 40 ms.
					if (m_mediaSampleSmartQueue.IsAllDequeued)
					{
						break;
					}

					int timeoutMilliseconds = 40;
					m_sampleEnqueuedEvent.WaitOne(timeoutMilliseconds);
				}

				Log($"**********************     MediaBufferRecorder.DoMuxing exiting, before m_muxer.Stop()");
				m_muxer.Stop();
				Log($"**********************     MediaBufferRecorder.DoMuxing exiting, after m_muxer.Stop()");
			}
			catch (Exception ex)
			{
				// A muxer failure is recorded in m_threadManager, not m_recordingError, so it ends
				// in the normal completion path with that error. It does not cause a restart, and
				// m_muxer.Stop is skipped.
				Log("????????????????????????? MediaBufferRecorder.DoMuxing e={0}", ex);
				SetState(RecorderState.Stopping);
				StopRecordPrivate(true);
				m_threadManager.HandleError(ex);
			}



			if (m_threadManager.Error != null)
			{
				Log("**********************     MediaBufferRecorder.DoMuxing exiting ERRORTHREAD={0} ERROR={1}", m_threadManager.ErrorThreadName, m_threadManager.Error);
			}
			else if (m_threadManager.IsCancelRequested())
			{
				Log($"**********************     MediaBufferRecorder.DoMuxing exiting, CANCELLED BY USER");
			}
			else
			{
				Log($"**********************     MediaBufferRecorder.DoMuxing exiting, SUCCESSFULLY FINISHED WRITING");
			}

			//wait for the video and audio threads to terminate
			Log($"**********************     MediaBufferRecorder.DoMuxing exiting, waiting for other threads to terminate");
			WaitHandle[] waitHandles = new WaitHandle[] {
				 m_videoRecordingThreadExitEvent,
				 m_audioRecordingThreadExitEvent,
		 };
			// The threads must finish before Release, because they may still hold buffer tokens
			// and samples. Samples still queued are discarded meanwhile, so that producers held by
			// back-pressure can reach their stop index.
			while (!WaitHandle.WaitAll(waitHandles, 40))
			{
				// Queued samples are discarded here, so a consumer held back by IsTooLong can
				// reach its stop index and set its exit event.
				while (m_mediaSampleSmartQueue.DequeueMediaSample() != null)
				{
				}
			}

			Log($"**********************     MediaBufferRecorder.DoMuxing exiting, other threads have terminated");

			//release the muxer (mandatory for thread safety, crash otherwise)
			try
			{
				// Release runs only after both consumer threads have exited, and a failure here is
				// ignored.
				m_muxer.Release();
			}
			catch (Exception)
			{
				//may already be released
			}
			m_muxer = null;

			if (m_recordingError != null)
			{
				// Stopping or disposal means the stop was requested, so the error is reported
				// through RecordingStopped from this thread, and the state is left as it is.
				if (State == RecorderState.Stopping || m_shutdownRequested)
				{
					//the user has stopped explicitly the Recording: just give up
					Logger.LogError($"An error has occurred in the recording thread: {m_recordingError}. Giving-up since user has explicitly stopped the recording");
					if (RecordingStopped != null)
					{
						RecordingStopped(this, 0, 0, m_recordingError);
					}
					return;
				}

				//we need to try to restart the MediaBufferRecorder automatically.
				//Client still keeps record button pressed and MediaBufferRecorder stays in recording state
				//(a call to the synchronous function "StopRecord()" is necessary to update the RecorderState)
				if (RetryOnFail == false)
				{
					//the client has disabled the retry-on-fail procedure: just give up
					Logger.LogError($"An error has occurred in the recording thread: {m_recordingError}. Giving-up since recorder is not configured to automatically restart");
					if (RecordingStopped != null)
					{
						RecordingStopped(this, 0, 0, m_recordingError);
					}
					return;
				}

				//client still keeps the record button pressed and MediaBufferRecorder stays in recording state: try to restart!
				Logger.LogError($"An error has occurred in the recording thread: {m_recordingError}. Clean and restart recording from start");

				// The restart deletes the partial file first, then starts recording again while the
				// state stays Recording.
				try
				{
					if (File.Exists(m_recordingPath))
					{
						File.Delete(m_recordingPath);
					}
				}
				catch (Exception ex)
				{
					Logger.LogWarning(string.Format("MediaBufferRecorder.DoMuxing: could not erase {0}. ex={1}", m_recordingPath, ex));
				}
				// Starts a fresh set of threads, including a new muxing thread, while this one
				// returns.
				StartRecordPrivate(m_recordingPath);
				return;
			}

			//otherwise if we are here there are no errors

			IVideoBufferSource videoFrameBufferSource = m_bufferSource as IVideoBufferSource;
			FrameRate frameRate = videoFrameBufferSource.SampleRate;
			MediaProperties mediaProperties = videoFrameBufferSource.MediaProperties;

			Size size = new Size(mediaProperties.Width, mediaProperties.Height);

			//although it's an estimation, it's ok to add a frame duration for computing the end time
			long recordedDuration = m_maxWrittenVideoPresentationTime + frameRate.AverageTimePerFrameRoundedAsLong;

			ICaptureDocumentOutputNode outputNode = m_captureDocument.CaptureDocumentOutputNodes[0];
			RecordingDestFileDescriptor destFileDescriptor = m_recordingDocument.DestFileDescriptorMap[outputNode.Id];

			MediaProperties recordedMediaProperties = new MediaProperties();
			recordedMediaProperties.AverageTimePerFrame = frameRate.AverageTimePerFrameRoundedAsLong;
			recordedMediaProperties.FrameRateNumerator = frameRate.Numerator;
			recordedMediaProperties.FrameRateDenominator = frameRate.Denominator;
			// Width and height are stored after the destination's orientation transform, so a
			// rotated recording reports swapped dimensions.
			Point rotatedSize = destFileDescriptor.VideoOrientation.GetTransformedSize(size);
			recordedMediaProperties.Width = (int)rotatedSize.X;
			recordedMediaProperties.Height = (int)rotatedSize.Y;
			recordedMediaProperties.Duration = recordedDuration;
			recordedMediaProperties.PixelAspectRatio = 1;
			recordedMediaProperties.FrameType = MediaProperties.FrameTypeKind.Progressive;
			destFileDescriptor.OutputMediaProperties = recordedMediaProperties;

			Log($"**********************     MediaBufferRecorder RecordedDuration={TimeConversion.ReferenceTimeToSeconds(recordedDuration):F3} Size={recordedMediaProperties.Width}x{recordedMediaProperties.Height} Framerate={frameRate.FramesPerSec:F4}");

			if (m_bufferSource != null)
			{
				// Disposing and clearing the source here is what forces StartRecord to reconnect
				// for the next recording.
				m_bufferSource.Dispose();
				m_bufferSource = null;
			}

			Exception error = m_threadManager.Error;

			if (UseMediaSamplePool)
			{
				m_videoSamplePool.Clear();
				m_audioSamplePool.Clear();
			}

			// The shutdown flag is read both now and inside the dispatched action, so a dispose
			// that happens before the action runs still ends in Uninitialized.
			bool shutdownRequested = m_shutdownRequested;
			// RecordingStopped and the final state change run through the dispatcher, unlike the
			// error paths above, which raise RecordingStopped directly on this thread.
			ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (RecordingStopped != null)
				{
					RecordingStopped(this, 0, recordedDuration, error);
				}


				if (!shutdownRequested && !m_shutdownRequested)
				{
					SetState(RecorderState.Ready);
				}
				else
				{
					SetState(RecorderState.Uninitialized);
				}
			}));

			Log($"**********************");
			Log($"**********************     MediaBufferRecorder.DoMuxing exiting");
			Log($"**********************");

		}

		/// <summary>
		/// Called by each consumer thread with its own track index when it finishes its loop
		/// normally; an exception in that thread skips this call.
		/// </summary>
		public void SignalEndOfInput(int trackIndex) {
			lock (m_muxerLock)
			{
				m_mediaSampleSmartQueue.SignalEndOfInput(trackIndex);
			}
		}

		/// <summary>
		/// Consumer for track 0. It starts at the first I-frame at or after the buffer's SpanIn,
		/// publishes its time as the recording start and signals the audio thread. It then enqueues
		/// every valid element until its consumer index reaches the stop index.
		/// </summary>
		private void DoVideoRecording() {
			Logger.LogInfo("MediaBufferRecorder.DoVideoRecording START");

			m_videoRecordRegistrationToken = m_videoBuffer.GetRegistrationToken("RecordingConsumerThread.Video");
			m_videoBuffer.AddEventToConsumer(m_videoRecordRegistrationToken, m_stopRecordEvent);

			// Only elements flagged as I-frames are accepted for the first element, so the file's
			// first video sample is a key frame.
			Predicate<MediaBufferElementInfo> videoKeyFilter = cbe => (cbe.Flags & MediaElementFlag.IsIFrameFlag) != 0;

			uint videoFilterIndex = (uint)m_videoBuffer.NativePositionToIndex(m_videoBuffer.SpanIn);
			long producerPos = m_videoBuffer.IndexToNativePosition((int)m_videoBuffer.ProducerIndex);
			Log($"m_videoBuffer.SpanIn        ={ToSec(m_videoBuffer.SpanIn):F3} startIndex   ={videoFilterIndex}");
			Log($"m_videoBuffer.ProducerPos   ={ToSec(producerPos):F3} ProducerIndex={m_videoBuffer.ProducerIndex}");


			MediaBufferElementInfo videoInfo = m_videoBuffer.ConsumeFirstElement(
				 m_videoRecordRegistrationToken,
				 ref videoFilterIndex,
				 videoKeyFilter,
				 PositionConstraint.Next,
				 null);
			long startPos = m_videoBuffer.IndexToNativePosition((int)videoFilterIndex);
			Log($"ConsumeFirstElement startPos={ToSec(startPos):F3} startIndex   ={videoFilterIndex}    el.pts={videoInfo.PresentationTime:F3}");

			long currentVideoIndex = videoFilterIndex;

			if (videoInfo.IsValid)
			{
				// If no valid start element is found, m_startRecordingPresentationTime keeps its
				// previous value.
				m_startRecordingPresentationTime = videoInfo.PresentationTime;
			}


			// Set even when the start element is invalid, so the audio thread never blocks forever
			// on it.
			m_videoRecordStartedEvent.Set();
			try
			{
				do
				{
					MediaBufferElementInfo tempInfo = default;
					tempInfo = videoInfo;
					if (tempInfo.IsValid)
					{
						long videoPts = tempInfo.PresentationTime - m_startRecordingPresentationTime;
						bool isKeyFrame = (tempInfo.Flags & MediaElementFlag.IsIFrameFlag) != 0;

						AMMediaSample sample = m_videoSampleStore.RestoreMediaSample(tempInfo, m_videoSampleAccessId) as AMMediaSample;

						MediaSample mediaSample = m_videoSamplePool.RequestObject();
						MediaCodecBufferFlags bufferFlags = 0;
						if (isKeyFrame)
						{
							bufferFlags = MediaCodecBufferFlags.KeyFrame;
						}
						mediaSample.Update(MediaType.Video, trackIndex: 0, sample.Buffer, sample.Length, videoPts, tempInfo.Duration, bufferFlags);
						// The restored sample is released as soon as its data has been handed to
						// the pooled MediaSample.
						sample.Release();

						m_lastEnqueuedVideoPresentationTime = videoPts;
						m_maxEnqueuedVideoPresentationTime = System.Math.Max(m_maxEnqueuedVideoPresentationTime, videoPts);


						// Back-pressure: this thread polls every 100 ms while the queue holds too
						// much video, which also stalls reading from the circular buffer.
						while (m_mediaSampleSmartQueue.IsTooLong(trackIndex: 0))
						{
							Thread.Sleep(100);
						}

						// The last-sample flag uses the index of the element being enqueued,
						// compared with the stop index set by StopRecordPrivate.
						bool lastSample = m_stopVideoRecordIndex >= 0 && currentVideoIndex >= m_stopVideoRecordIndex;
						m_mediaSampleSmartQueue.EnqueueMediaSample(mediaSample, lastSample);
						m_sampleEnqueuedEvent.Set();

						if (lastSample)
						{
							Log($"[Video] ******* Last sample smart enqueued");
						}
					}

					videoInfo = m_videoBuffer.ConsumeNextElement(m_videoRecordRegistrationToken);
					if (!videoInfo.IsValid)
					{
						Logger.LogInfo($"[Video] ************* MediaBufferRecorder - element is not valid: m_startRecordingPresentationTime={ToSec(m_startRecordingPresentationTime):F3}   m_maxWrittenVideoPresentationTime={ToSec(m_maxWrittenVideoPresentationTime):F3}   m_lastEnqueuedVideoPresentationTime={ToSec(m_lastEnqueuedVideoPresentationTime):F3}");
					}
					// The loop condition uses the consumer index after consuming the next element.
					// The loop can therefore end before the flagged last sample is enqueued;
					// SignalEndOfInput still closes the track.
					currentVideoIndex = m_videoBuffer.GetConsumerIndex(m_videoRecordRegistrationToken);

				} while ((m_stopVideoRecordIndex < 0 || currentVideoIndex < m_stopVideoRecordIndex));

				SignalEndOfInput(0);
			}
			catch (Exception ex)
			{
				Logger.LogError($"An exception has ben caught in the video recording thread: {ex}");
				ManageRecordingError(ex);
			}

			// Resetting to -1 clears the stop for this run; StartRecordPrivate resets it again
			// before a new run.
			m_stopVideoRecordIndex = -1;
			Logger.LogInfo($"[Video] MediaBufferRecorder - Waiting for audio thread (if any) to complete");
			if (m_audioRecordCompletedEvent != null)
			{
				// The video consumer registration is released only after the audio thread has
				// finished.
				m_audioRecordCompletedEvent.WaitOne();
			}

			Logger.LogInfo($"[Video] MediaBufferRecorder - Exiting video recording thread");

			m_videoBuffer.RemoveEventFromConsumer(m_videoRecordRegistrationToken, m_stopRecordEvent);
			m_videoBuffer.ReleaseRegistrationToken(m_videoRecordRegistrationToken);
			m_videoSampleStore.ReleaseConsumerToken(m_videoRecordRegistrationToken.Id);

			// Set last, after all buffer and store registrations are released, because DoMuxing
			// waits on it before releasing the muxer.
			m_videoRecordingThreadExitEvent.Set();
		}

		private double ToSec(long refTime) {
			return TimeConversion.ReferenceTimeToSeconds(refTime);
		}

		/// <summary>
		/// Consumer for track 1. It waits for the video start, then enqueues every valid audio
		/// element with its time made relative to the video start key frame. It stops once its
		/// consumer index reaches the audio stop index.
		/// </summary>
		private void DoAudioRecording() {
			Logger.LogInfo("MediaBufferRecorder. Audio recording started");

			m_audioRecordRegistrationToken = m_audioBuffer.GetRegistrationToken("RecordingConsumerThread.Audio");
			m_audioBuffer.AddEventToConsumer(m_audioRecordRegistrationToken, m_stopRecordEvent);

			// Every audio element is accepted as the first element; alignment with video comes
			// only from subtracting the video start time.
			Predicate<MediaBufferElementInfo> audioFilter = cbe => true;
			// Waiting here ensures m_startRecordingPresentationTime has been set by the video
			// thread before any audio timestamp is computed.
			m_videoRecordStartedEvent.WaitOne();

			MediaBufferElementInfo audioInfo = default;
			long audioFilterIndex = 0;
			uint audioStartIndex = (uint)m_audioBuffer.NativePositionToIndex(m_audioBuffer.SpanIn);
			audioInfo = m_audioBuffer.ConsumeFirstElement(m_audioRecordRegistrationToken, ref audioStartIndex, audioFilter, PositionConstraint.Next, null);
			audioFilterIndex = audioStartIndex;

			try
			{
				do
				{
					if (audioInfo.IsValid)
					{
						AMMediaSample mediaSample = m_audioSampleStore.RestoreMediaSample(audioInfo, m_audioSampleAccessId) as AMMediaSample;

						long audioPts = audioInfo.PresentationTime - m_startRecordingPresentationTime;

						MediaSample mediaSample2 = m_audioSamplePool.RequestObject();
						MediaCodecBufferFlags bufferFlags = 0;
						mediaSample2.Update(MediaType.Audio, trackIndex: 1, mediaSample.Buffer, mediaSample.Length, audioPts, audioInfo.Duration, bufferFlags);
						mediaSample.Release();

						// Same 100 ms back-pressure polling as the video thread, applied to the
						// audio track.
						while (m_mediaSampleSmartQueue.IsTooLong(trackIndex: 1))
						{
							Thread.Sleep(100);
						}

						bool lastSample = m_stopAudioRecordIndex >= 0 && audioFilterIndex >= m_stopAudioRecordIndex;
						m_mediaSampleSmartQueue.EnqueueMediaSample(mediaSample2, lastSample);
						m_sampleEnqueuedEvent.Set();

						if (lastSample)
						{
							Log($"[Audio] ******* Last sample smart enqueued");
						}
					}

					audioInfo = m_audioBuffer.ConsumeNextElement(m_audioRecordRegistrationToken);
					audioFilterIndex = m_audioBuffer.GetConsumerIndex(m_audioRecordRegistrationToken);
				} while (m_stopAudioRecordIndex < 0 || audioFilterIndex < m_stopAudioRecordIndex);

				SignalEndOfInput(1);
			}
			catch (Exception ex)
			{
				Logger.LogError($"[Audio] An exception has ben caught in the audio recording thread: {ex}");
				ManageRecordingError(ex);
			}

			Logger.LogInfo($"MediaBufferRecorder: Exiting audio recording thread");
			// Set before releasing registrations and on both the normal and the error path, so the
			// waiting video thread always proceeds.
			m_audioRecordCompletedEvent.Set();

			m_audioBuffer.RemoveEventFromConsumer(m_audioRecordRegistrationToken, m_stopRecordEvent);
			m_audioBuffer.ReleaseRegistrationToken(m_audioRecordRegistrationToken);
			m_audioSampleStore.ReleaseConsumerToken(m_audioRecordRegistrationToken.Id);

			m_audioRecordingThreadExitEvent.Set();
		}
		/// <summary>
		/// Keeps only the first error; later ones return early, without calling StopRecordPrivate
		/// again. The first error triggers an immediate stop of both consumer threads.
		/// </summary>
		private void ManageRecordingError(Exception exception) {
			lock (m_recordingErrorLock)
			{
				//ignore all the errors but the first one
				if (m_recordingError != null)
				{
					return;
				}

				m_recordingError = exception;
			}

			//stop all the activities now.
			StopRecordPrivate(true);
		}

		/// <summary>
		/// The message is used as a string.Format format even when no arguments are passed.
		/// </summary>
		private void Log(string format, params object[] args) {
			string message = string.Format(format, args);
			Logger.LogInfo(message);
		}

		/// <summary>
		/// Calls to this method are removed at compile time unless the DEBUGx symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUGx")]
		private void Log2(string format, params object[] args) {
			string message = string.Format(format, args);
			Logger.LogInfo(message);
		}
	}
}
