using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ViewModel.Tagger
{
	public class LiveDocumentViewModel: BindableObject, ILiveDocumentViewModel
	{
		/// <summary>
		/// The creation of the current live document will cause the associated buffer source accessor to be closed.
		/// Please do not keep any reference on the former accessor or any object tied to it
		/// </summary>
		public event LiveDocumentClosingHandler LiveDocumentClosing;

		public long DestinationCollection { get; set; } = -1;

		#region Constructors
		public LiveDocumentViewModel(IVideoComponentFactory videoComponentFactory, IPresenterContext presenterContext, ICaptureComponentFactory captureComponentFactory, IApplicationLifeCycle applicationLifeCycle = null)
		{
			m_videoComponentFactory = Guard.ArgumentNull(nameof(IVideoComponentFactory), videoComponentFactory);
			m_captureComponentFactory = Guard.ArgumentNull(nameof(ICaptureComponentFactory), captureComponentFactory);
			m_presenterContext = Guard.ArgumentNull(nameof(IPresenterContext), presenterContext);

			m_configuration.PropertyChanged += OnConfigurationPropertyChanged;
			m_applicationLifeCycle = applicationLifeCycle;

			if (m_applicationLifeCycle != null)
			{
				m_applicationLifeCycle.PropertyChanged += OnApplicationLifeCyclePropertyChanged;
			}

			m_state = LiveSessionState.NotConfigured;
		}
		#endregion

		#region Configuration
		public ILiveDocumentConfiguration Configuration
		{
			get
			{
				return m_configuration;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("LiveDocumentViewModel.set_Configuration");

				LoadFromConfiguration(value);
			}
		}

		LiveDocumentConfiguration m_configuration = new LiveDocumentConfiguration();

		public IComponentLogger Logger { get; set; }

		public void LoadFromConfiguration(ILiveDocumentConfiguration configuration)
		{
			// States are compared by order, so everything from SessionStarting onward rejects a
			// new configuration.
			if (State >= LiveSessionState.SessionStarting)
			{
				throw new InvalidOperationException($"LiveReplayViewModel: cannot load new configuration while in  state {State}");
			}

			// The configuration is copied into the owned instance, so the PropertyChanged
			// subscription made in the constructor stays valid.
			m_configuration.DeepCopyFrom(configuration);
		}

		public event OpenSourceSettingsHandler OpenSettingsRequested;

		public void OpenSourceSettingsPage()
		{
			OpenSettingsRequested?.Invoke(this, Configuration);
		}
		#endregion

		#region Connection
		public bool HasValidConfiguration => IsConfigurationValid(m_configuration);

		public bool CanTryConnect
		{
			get
			{
				if (!HasValidConfiguration)
					return false;

				return State == LiveSessionState.Configured;
			}
		}

		/// <summary>
		/// Connect to the selected device and start streaming it to a back buffer.
		/// </summary>
		public async Task Connect()
		{
			await ConnectTo(m_configuration.Device);
		}

		public IClock Clock
		{
			get => (m_bufferDeviceAccessor as IMediaBufferSource)?.Clock;
		}

		public void Dispose()
		{
			// A running or completing session still holds the recorder and accessor. It must reach
			// Connected before disposal.
			if (State == LiveSessionState.SessionRunning || State == LiveSessionState.SessionCompleting)
				throw new InvalidOperationException($"The LiveReplayViewModel cannot be shut down in its current state {State}");

			// Remove the configuration change handler
			if (m_configuration != null)
			{
				m_configuration.PropertyChanged -= OnConfigurationPropertyChanged;
			}

			//Remove the application lifecycle change handler
			if (m_applicationLifeCycle != null)
			{
				m_applicationLifeCycle.PropertyChanged -= OnApplicationLifeCyclePropertyChanged;
			}

			// The order is document, then recorder, then buffer device, because the accessor and
			// the recorder both read from the buffer device.
			ReleaseLiveDocument(true);
			ReleaseRecorder();
			ReleaseBufferDevice();
		}
		#endregion // Connection

		#region  Session Management
		/// <summary>
		/// Get or Create the live document instance
		/// </summary>
		public IPresenterItemMatch LiveDocument
		{
			get
			{
				// Reading this property creates the document and, if needed, the buffer device as
				// a side effect.
				if (m_liveMatch == null)
				{
					CreateLiveDocument(GetLivePosition());
				}

				return m_liveMatch;
			}
		}

		// Duration of the live document
		public long Duration
		{
			get => m_bufferDeviceAccessor == null ? -1 : (m_bufferDeviceAccessor as IMediaBufferSource).Duration;
		}

		public LiveSessionState State
		{
			get { return m_state; }
			private set
			{
				if (m_state == value)
					return;

				Logger?.LogInfo($"LiveDocumentViewModel: State was {m_state}, is now {value}");

				m_state = value;

				RaisePropertyChanged(nameof(State));
				RaisePropertyChanged(nameof(CanStartSession));
				RaisePropertyChanged(nameof(IsSessionRunning));
			}
		}

		public bool CanStartSession
		{
			get
			{
				return State == LiveSessionState.Connected;
			}
		}

		public bool IsSessionRunning
		{
			get
			{
				return State == LiveSessionState.SessionRunning;
			}
		}

		/// <summary>
		/// Start the session
		/// Start recording the session if requested
		/// </summary>
		public void StartSession(long atPosition = long.MinValue)
		{
			Logger?.LogInfo($"LiveDocumentViewModel.StartSession. Recording: {m_configuration.RecordSession} State: {State}");

			if (!CanStartSession)
			{
				throw new InvalidOperationException($"A session can not be started at this moment. State = {State}");
			}

			State = LiveSessionState.SessionStarting;

			// Move the cuein position
			long cueInPosition = RelativePositionToNativePosition(atPosition);
			// long.MaxValue means no usable relative position (no accessor or no argument given),
			// so the cue-in falls back to the live edge less the delay to live.
			cueInPosition = (cueInPosition == long.MaxValue) ? GetLivePosition() : cueInPosition;
			m_bufferDeviceAccessor.SetCueIn(cueInPosition);

			// Reconnect automatically while the session is running
			m_bufferDevice.MediaStreamComposer.AutomaticReconnect = true;

			//Notify UI that the clock could have become available
			RaisePropertyChanged(nameof(Clock));

			// Recording?
			if (m_configuration.RecordSession)
			{
				StartSessionRecording();
			}

			// Start the UI stuff
			State = LiveSessionState.SessionRunning;
			UpdateDuration();
		}

		public void StopSession()
		{
			Logger?.LogInfo($"LiveDocumentViewModel.StopSession. Recording: {m_configuration.RecordSession}");

			// Stop reconnecting automatically once the session ends
			m_bufferDevice.MediaStreamComposer.AutomaticReconnect = false;

			//Indicate that the session is completing
			State = LiveSessionState.SessionCompleting;

			// End any recording and livedocument creation
			if (m_sceneRecorder != null)
			{
				StopSessionRecording();
			}
			else
			{
				SwitchLiveDocument(true, State);
				State = LiveSessionState.Connected;
			}
		}
		#endregion // Session Management

		#region Errors
		System.Exception m_streamingError;
		public System.Exception StreamingError
		{
			get
			{
				return m_streamingError;
			}
			private set
			{
				m_streamingError = value;

				Logger?.LogError("LiveDocumentViewModel: Reporting streaming error", m_streamingError);

				RaisePropertyChanged("StreamingError");
			}
		}

		System.Exception m_connectionError;
		public System.Exception ConnectionError
		{
			get
			{
				return m_connectionError;
			}
			private set
			{
				m_connectionError = value;

				Logger?.LogError("LiveDocumentViewModel: Reporting connection error", m_connectionError);

				RaisePropertyChanged("ConnectionError");
			}
		}

		System.Exception m_recordingError;
		public System.Exception RecordingError
		{
			get
			{
				return m_recordingError;
			}
			private set
			{
				m_recordingError = value;

				Logger?.LogError("LiveDocumentViewModel: Reporting recording error", m_recordingError);

				RaisePropertyChanged("RecordingError");
			}
		}
		#endregion // Errors

		#region Recording
		public float RecordingProgress
		{
			get
			{
				if (m_sceneRecorder == null)
					return 1.0f;
				// Progress is only measured while the recorder reports Paused after StopRecord; in
				// every other recorder state it reads as complete.
				if (m_sceneRecorder.State != RecorderState.Paused)
					return 1.0f;

				if (!m_recordingCompletionState.updateRecordingProgress)
					return 1.0f;

				// The initial lag is the divisor below, so a zero or negative lag reports
				// completion instead of dividing by zero or giving a value above one.
				if (m_recordingCompletionState.initialLag <= 0)
					return 1.0f;

				long referenceDuration = m_recordingCompletionState.recordingTarget;
				long rdReat = m_sceneRecorder.GetRecordedDuration();

				long lag = referenceDuration - rdReat;
				// Progress is the fraction of the initial lag already written. Example: initialLag
				// 2000 and 500 still missing gives 1 - 500/2000 = 0.75. The recorder may not have
				// caught up to the target yet, so the value is not clamped.
				float completion = 1.0f - (lag / (float)m_recordingCompletionState.initialLag);
				return completion;
			}
		}
		#endregion // Recording

		#region Buffer device management
		void CreateBufferDevice()
		{
			Logger?.LogInfo($"LiveDocumentViewModel.CreateBufferDevice. State: {State}");

			if (m_bufferDevice != null)
				return;

			m_bufferDevice = m_videoComponentFactory.CreateMediaBufferDevice();
			m_bufferDevice.MediaStreamComposerConnectionError += OnMediaStreamComposerConnectionError;
			m_bufferDevice.StreamingError += OnMediaStreamComposerStreamingError;
		}

		void ReleaseBufferDevice()
		{
			Logger?.LogInfo($"LiveDocumentViewModel.ReleaseBufferDevice. State:{State}");

			if (m_bufferDevice == null)
				return;

			m_bufferDevice.MediaStreamComposerConnectionError -= OnMediaStreamComposerConnectionError;
			m_bufferDevice.StreamingError -= OnMediaStreamComposerStreamingError;
			m_bufferDevice.Dispose();
			m_bufferDevice = null;
			m_sourceDevice = null;
			m_bufferDeviceMediaProperties = null;
		}

		async Task ConnectTo(IVideoAudioCaptureDevice sourceDevice)
		{
			try
			{
				m_sourceDevice = Guard.ArgumentNull(nameof(IVideoAudioCaptureDevice), sourceDevice);

				Logger?.LogInfo($"LiveDocumentViewModel.ConnectTo. Device: {sourceDevice.Name} State: {State}");

				State = LiveSessionState.Connecting;
				StreamingError = null;
				ConnectionError = null;

				if (m_bufferDevice == null)
				{
					CreateBufferDevice();
				}

				// The composer is rebuilt only when the configured device differs, so reconnecting
				// to the same device reuses the existing composer.
				if (m_bufferDevice.MediaStreamComposer == null || !m_bufferDevice.MediaStreamComposer.CaptureDevice.RefersToSameCaptureDevice(m_sourceDevice))
				{
					Logger?.LogInfo($"LiveDocumentViewModel.ConnectTo. Creating a MediaStreamComposer");
					m_bufferDevice.MediaStreamComposer = m_videoComponentFactory.CreateMediaStreamComposer(m_sourceDevice);
				}
				Logger?.LogInfo($"LiveDocumentViewModel.ConnectTo. Starting connection");
				await m_bufferDevice.StartAsync();
			}
			catch (Exception ex)
			{
				State = LiveSessionState.Configured;
				ConnectionError = ex;
			}
		}

		void Disconnect()
		{
			Logger?.LogInfo($"LiveDocumentViewModel.Disconnect. State: {State}");

			// A running or starting session must be stopped first. SessionCompleting is let
			// through, so a recording still finishing is released by ReleaseRecorder.
			if (State == LiveSessionState.SessionStarting || State == LiveSessionState.SessionRunning)
				throw new InvalidOperationException($"The LiveReplayViewModel cannot be disconnected in its current state {State}");

			ReleaseRecorder();
			ReleaseBufferDevice();
			// Passing Connected lets AssessStateTransition choose between Configured and
			// NotConfigured once the queued switch runs.
			SwitchLiveDocument(true, LiveSessionState.Connected);
			State = HasValidConfiguration ? LiveSessionState.Configured : LiveSessionState.NotConfigured;
		}

		private void OnBufferDeviceMediaReady(IMediaBufferSource sender)
		{
			m_bufferDeviceMediaProperties = m_bufferDeviceAccessor?.MediaProperties;

			// MediaReady with no properties yet is ignored. The state moves to Connected only once
			// real properties are known.
			if (m_bufferDeviceMediaProperties == null)
				return;

			AssignDocumentMediaPropertiesOnMainThread();
			State = LiveSessionState.Connected;
		}

		private void OnMediaStreamComposerStreamingError(IMediaBufferSink sender, System.Exception ex)
		{
			State = LiveSessionState.Configured;
			ConnectionError = ex;
		}

		private void OnMediaStreamComposerConnectionError(IMediaBufferSink sender, System.Exception ex)
		{
			// From Connected or later the buffer device and live document are torn down first.
			// Then the state is forced to Configured, even when the configuration no longer holds
			// a device.
			if (State >= LiveSessionState.Connected)
			{
				if (State == LiveSessionState.SessionStarting || State == LiveSessionState.SessionRunning)
					State = LiveSessionState.SessionCompleting;
				Disconnect();
			}

			State = LiveSessionState.Configured;
			ConnectionError = ex;
		}
		#endregion // Buffer device management

		#region Live document management
		long GetLivePosition()
		{
			// long.MinValue means no buffer device. CreateLiveDocument takes that as "do not set a
			// cue-in".
			if (m_bufferDevice == null)
				return long.MinValue;

			// The live position is kept back by gDelayToLive. A buffer shorter than that delay
			// clamps to 0, so the result is never negative, for example 1.0 s gives 0 and 4.0 s
			// gives 2.5 s.
			if (m_bufferDevice.LivePosition <= gDelayToLive)
				return 0;

			return m_bufferDevice.LivePosition - gDelayToLive;
		}

		private long gDelayToLive = Renmevik.Common.TimeConversion.SecondsToReferenceTime(1.5);

		/// <summary>
		/// Create the single live document. 
		/// Duration of the live document will change dynamically
		/// </summary>
		protected void CreateLiveDocument(long fromPosition = long.MinValue)
		{
			// Create a buffer device if yet not done
			if (m_bufferDevice == null)
			{
				CreateBufferDevice();
			}

			m_bufferDeviceAccessor = m_bufferDevice.CreateMediaBufferAccessor();
			m_bufferDeviceAccessor.MediaReady += OnBufferDeviceMediaReady;
			if (fromPosition != long.MinValue)
			{
				m_bufferDeviceAccessor.SetCueIn(fromPosition);
			}

			var bufferDeviceMediaFile = new Uri(m_bufferDeviceAccessor.Path);
			m_liveMatch = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempMatch(true, DateTimeOffset.UtcNow, DestinationCollection);
			m_liveScene = m_presenterContext.GlobalCacheManager.PresenterItemFactory.CreateTempScene(true);
			m_liveMatch.AddScene(m_liveScene);

			// Create a device track based on provisional media properties
			m_liveScene.AddDeviceTrack(bufferDeviceMediaFile, m_bufferDeviceAccessor.MediaProperties);
			AssignDocumentMediaPropertiesOnMainThread();

			// Add this temporary scene to the media library
			m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.AddPresenterItem(m_liveMatch, false);
			RaisePropertyChanged("LiveDocument");

			//Notify UI that the clock could have become available
			RaisePropertyChanged(nameof(Clock));
		}

		/// <summary>
		/// Assign the document media properties form the buffer device media properties.
		/// This may occur after the live document creation, because the exact video format is known only once the video is actually flowing.
		/// </summary>
		protected void AssignDocumentMediaProperties()
		{
			if ((m_liveScene == null) || (m_bufferDeviceMediaProperties == null))
				return;

			// The expected duration should not be overwritten, since it represents the delayed duration of the live document
			MediaProperties currentDocumentMediaProperties = m_liveScene?.MediaProperties;
			if (currentDocumentMediaProperties == null)
				return;

			// The scene's current duration is copied into the new properties before they replace
			// the scene's own, so the format update keeps the delayed live duration.
			m_bufferDeviceMediaProperties.Duration = currentDocumentMediaProperties.Duration;
			m_liveScene.MediaProperties = m_bufferDeviceMediaProperties;
		}

		protected void AssignDocumentMediaPropertiesOnMainThread()
		{
			// Scene media properties are only assigned on the dispatcher thread. MediaReady can
			// fire on another thread and then gets marshalled.
			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				AssignDocumentMediaProperties();
			}
			else
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
				{
					AssignDocumentMediaProperties();
				});
			}
		}

		/// <summary>
		/// Switch the live document.
		/// The scene will be retained as a global variable, since a recoding will continue for few seconds
		/// </summary>
		protected void SwitchLiveDocument(bool delete, LiveSessionState fromState)
		{
			Logger?.LogInfo($"LiveDocumentViewModel.SwitchLiveDocument. Current state: {State} Scheduled state: {fromState}");

			// Invoke AC_LIVE so that all AC_LIVE actions will be completed before the scene is destroyed.
			ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
			{
				Logger?.LogInfo($"LiveDocumentViewModel.SwitchLiveDocument.BeginInvoke. Current state: {State} Scheduled state: {fromState}");

				IPresenterItemScene oldScene = m_liveScene;
				IPresenterItemMatch oldMatch = m_liveMatch;
				IMediaBufferSourceAccessor oldBufferDeviceAccessor = m_bufferDeviceAccessor;

				// The fields are cleared before LiveDocumentClosing is raised, so a handler that
				// reads LiveDocument gets a newly created document rather than the one being
				// closed.
				m_liveScene = null;
				m_liveMatch = null;
				m_bufferDeviceAccessor = null;
				// isList is the inverse of delete: a kept (recorded) match is reported as one that
				// stays in the list.
				LiveDocumentClosing?.Invoke(this, oldMatch, !delete);

				// Delete the old live match if requested
				if (oldMatch != null && delete)
				{
					oldMatch.DeleteMatch();
				}

				// Remove event handlers from the old accessor
				if (oldBufferDeviceAccessor != null)
				{
					oldBufferDeviceAccessor.MediaReady -= OnBufferDeviceMediaReady;
					oldBufferDeviceAccessor.Dispose();
					oldBufferDeviceAccessor = null;
				}

				// The final state depends on the state the caller passed, not on the state current
				// when this queued work runs.
				State = AssessStateTransition(fromState);
			});
		}

		private LiveSessionState AssessStateTransition(LiveSessionState fromState)
		{
			if (fromState == LiveSessionState.SessionCompleting)  // The last scene was deleted by recording the last scene
			{
				return LiveSessionState.Connected;
			}
			else if (fromState == LiveSessionState.Connected)    // The last scene was deleted b discinnecting from the device
			{
				// After a device change the buffer may already carry media, so the view model
				// stays Connected. Otherwise this is a full disconnect.
				if (m_bufferDevice != null && m_bufferDevice.AreMediaReady)
				{
					return LiveSessionState.Connected;    //First connection, or device changed
				}
				else
				{
					return HasValidConfiguration ? LiveSessionState.Configured : LiveSessionState.NotConfigured;    // Complete disconnection from device
				}
			}
			else return State;    // No changes, extra hide
		}

		/// <summary>
		/// Release the live document, potentially deleting it
		/// </summary>
		protected void ReleaseLiveDocument(bool delete)
		{
			// On discard, just delete the live document
			if (m_liveMatch != null && delete)
			{
				m_liveMatch.DeleteMatch();
			}

			if (m_bufferDeviceAccessor != null)
			{
				m_bufferDeviceAccessor.MediaReady -= OnBufferDeviceMediaReady;
				m_bufferDeviceAccessor.Dispose();
				m_bufferDeviceAccessor = null;
			}

			m_liveMatch = null;
			m_liveScene = null;
		}
		#endregion // Live document management

		#region Recording        
		/// <summary>
		/// Set up the scene recorder
		/// </summary>
		protected void SetUpRecorder(string bufferPath)
		{
			// The recorder reads from the buffer accessor's path. The bufferPath parameter is not
			// used.
			ICaptureDevice captureDevice = new MediaBufferCaptureDevice(m_bufferDeviceAccessor.Path);

			ICaptureDocumentOutputNode outputNode = new CaptureDocumentOutputNode(0, null);
			ICaptureDocument captureDocument = new SimpleCaptureDocument(captureDevice, null, outputNode);

			m_sceneRecorder = m_captureComponentFactory.CreateSceneRecorder(captureDocument);
			m_sceneRecorder.StateChanged += OnSceneRecorderStateChanged;
			m_sceneRecorder.RecordingStopped += OnSceneRecorderRecordingStopped;

			// Reset sets initialLag back to -1 so the next stop captures a fresh lag. The progress
			// flag is turned back on in case an earlier interrupt cleared it.
			m_recordingCompletionState.Reset();
			m_recordingCompletionState.updateRecordingProgress = true;
		}

		protected void ReleaseRecorder()
		{
			if (m_sceneRecorder == null)
				return;

			m_sceneRecorder.StateChanged -= OnSceneRecorderStateChanged;
			m_sceneRecorder.RecordingStopped -= OnSceneRecorderRecordingStopped;
			m_sceneRecorder.Dispose();
			m_sceneRecorder = null;
		}

		/// <summary>
		/// Start recording from the current buffer device source path to the scene's media file
		/// </summary>
		protected void StartSessionRecording()
		{
			try
			{
				// The recording and its events' images are written in the match's media folder, made
				// here as the screen recorder makes its own.
				System.IO.Directory.CreateDirectory(m_liveMatch.MediaRootDir);
				SetUpRecorder(m_bufferDeviceAccessor.Path);
				m_sceneRecorder.Scene = m_liveScene;
				m_sceneRecorder.StartRecord(CreateRecordingDocument(m_liveScene));
			}
			catch (Exception ex)
			{
				// A failed start is reported but does not abort the session, which still runs
				// without recording.
				RecordingError = new Exception("An error occured while starting the recording", ex);
				ReleaseRecorder();
			}
		}

		/// <summary>
		/// Stop the current recording
		/// </summary>
		protected void StopSessionRecording()
		{
			// The device track is removed before the recorder stops, so the kept scene references
			// only the recorded file and not the buffer that will be disposed.
			m_liveScene.RemoveDeviceTrack(new Uri(m_bufferDeviceAccessor.Path));
			m_sceneRecorder.StopRecord(false);
			UpdateRecordingProgress();
		}

		/// <summary>
		/// Interrupt the remaining recording
		/// </summary>
		public void InterruptRemainingRecording()
		{
			Logger?.LogInfo($"LiveDocumentViewModel.InterruptRemainingRecording. State: {State}");

			// Needs both an accessor and a recorder. Passing true to StopRecord ends the remaining
			// recording instead of letting it catch up.
			if (m_bufferDeviceAccessor == null || m_sceneRecorder == null)
				return;

			m_recordingCompletionState.updateRecordingProgress = false;
			m_sceneRecorder.StopRecord(true);
		}

		protected IRecordingDocument CreateRecordingDocument(IPresenterItemScene scene)
		{
			IRecordingDocument recordingDocument = new RecordingDocument();
			string fileName = DataFormatter.CreateUniversalSortableNameFromDateTime(scene.CreatedDate);
			Uri sceneUrl = MediaHelper.BuildMediaFileName(scene, fileName, "mp4", false);
			RecordingDestFileDescriptor recordingDest = new RecordingDestFileDescriptor(sceneUrl, new VideoOrientation(VideoOrientationEnum.Normal));
			recordingDocument.DestFileDescriptorMap[0] = recordingDest;

			ThumbnailDescriptor sceneThumbnailDescriptor = MediaHelper.CreateThumbnailDescriptor(scene, 
				0, false);
			sceneThumbnailDescriptor.CaptureDevicePath = m_bufferDeviceAccessor.Path;
			recordingDocument.ThumbnailDescriptor = sceneThumbnailDescriptor;
			
			return recordingDocument;
		}

		protected void UpdateDuration()
		{
			if (m_bufferDeviceAccessor == null)
				return;

			// Stop the chain
			if (State != LiveSessionState.SessionRunning)
				return;

			// Notify to the UI
			RaisePropertyChanged("Duration");

			// Schedule a next update in 100 ms
			ExtendedDispatcher.Dispatcher.TimedInvoke(
				delayMs: 100,
				action: () =>
				{
					UpdateDuration();
				});
		}

		//Triggered every 100ms after the Stop Button is pressed
		protected void UpdateRecordingProgress()
		{
			if (m_bufferDeviceAccessor == null || m_sceneRecorder == null)
				return;

			// initialLag is -1 only right after Reset, so the target and the lag are captured
			// once, on the first tick after stop, and later ticks measure against that fixed
			// snapshot.
			if (m_recordingCompletionState.initialLag == -1)
			{
				long referenceDuration = m_bufferDeviceAccessor.Duration;
				long recordedDuration = m_sceneRecorder.GetRecordedDuration();
				m_recordingCompletionState.initialLag = referenceDuration - recordedDuration;
				m_recordingCompletionState.recordingTarget = referenceDuration;
			}

			RaisePropertyChanged("RecordingProgress");

			// InterruptRemainingRecording clears this flag, which ends the 100 ms polling chain
			// after one last notification.
			if (!m_recordingCompletionState.updateRecordingProgress)
				return;

			ExtendedDispatcher.Dispatcher.TimedInvoke(
				delayMs: 100,
				action: () =>
				{
					UpdateRecordingProgress();
				});
		}
		#endregion // Recording

		#region Events
		/// <summary>
		/// Handle the end of the scene recording
		/// </summary>
		private void OnSceneRecorderRecordingStopped(ICaptureDocument captureDocument, IRecordingDocument recordingDocument, IPresenterItemScene scene, Exception error)
		{
			if (error != null)
			{
				RecordingError = new Exception("An error occured during the recording", error);
			}

			// The match is kept (switch with delete false) and marked as having local media once
			// the recorder finishes, even when the recording reported an error.
			m_liveMatch.MediaAreLocal = true;
			m_liveMatch.UpdateDB(PresenterItemPropertyEnum.MediaAreLocal);

			// SwitchLiveDocument is queued, while ReleaseRecorder and the Connected state apply at
			// once. The queued switch then sets Connected again.
			SwitchLiveDocument(false, LiveSessionState.SessionCompleting);
			ReleaseRecorder();

			State = LiveSessionState.Connected;
		}

		private void OnSceneRecorderStateChanged(RecorderState oldState, RecorderState newState)
		{
		}

		private void OnApplicationLifeCyclePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsProperty(sender, e, "WillTerminate"))
			{
				if (m_applicationLifeCycle.WillTerminate)
				{
					// On termination only the temporary match is deleted. The buffer device and
					// recorder are left as they are.
					if (m_liveMatch != null)
						m_liveMatch.DeleteMatch();
				}
			}
		}

		void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Configuration is locked once a session starts. Throwing here surfaces inside whoever
			// raised PropertyChanged.
			if (State >= LiveSessionState.SessionStarting)
			{
				throw new InvalidOperationException($"LiveReplayViewModel: cannot change configuration while in  state {State}");
			}

			if (IsProperty(sender, e, "Device"))
			{
				ApplyConfiguration();
			}
		}
		#endregion // Events

		#region Private methods
		void ApplyConfiguration()
		{
			if (m_bufferDevice?.MediaStreamComposer == null)
			{
				State = HasValidConfiguration ? LiveSessionState.Configured : LiveSessionState.NotConfigured;
			}
			else if (m_bufferDevice.MediaStreamComposer.CaptureDevice != m_configuration.Device)
			{
				//Quickest way to handle new-incoming-different-device input: Disconnect and reconnect!
				Disconnect();
			}

			RaisePropertyChanged(nameof(HasValidConfiguration));
			RaisePropertyChanged(nameof(Configuration));
		}

		private bool IsConfigurationValid(ILiveDocumentConfiguration configuration)
		{
			return configuration?.Device != null;
		}

		private long RelativePositionToNativePosition(long relativePosition)
		{
			if (m_bufferDeviceAccessor == null || (relativePosition == long.MaxValue) || (relativePosition == long.MinValue))
				return long.MaxValue;

			// The relative position is an offset from the accessor's current cue-in. The default
			// long.MinValue is mapped to MaxValue here like a missing position.
			return m_bufferDeviceAccessor.CueIn + relativePosition;
		}
		#endregion

		#region Private members & Classes
		class RecordingCompletionState
		{
			public void Reset()
			{
				// -1 marks "lag not yet captured" for UpdateRecordingProgress.
				initialLag = -1; recordingTarget = 0;
			}

			public long initialLag = -1;
			public bool updateRecordingProgress = true;
			public long recordingTarget = 0;
		}

		IVideoComponentFactory m_videoComponentFactory;
		ICaptureComponentFactory m_captureComponentFactory;
		IVideoAudioCaptureDevice m_sourceDevice;
		IMediaBufferDevice m_bufferDevice;
		IMediaBufferSourceAccessor m_bufferDeviceAccessor;
		MediaProperties m_bufferDeviceMediaProperties;
		IPresenterContext m_presenterContext;
		IPresenterItemScene m_liveScene;
		IPresenterItemMatch m_liveMatch;
		IApplicationLifeCycle m_applicationLifeCycle;

		// Flow management
		LiveSessionState m_state;

		// Recording
		ISceneRecorder m_sceneRecorder;
		RecordingCompletionState m_recordingCompletionState = new RecordingCompletionState();
		#endregion // Private members & Classes
	}
}
