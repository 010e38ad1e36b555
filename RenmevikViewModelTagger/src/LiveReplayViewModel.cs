/*
 * Coordinates a live-replay screen by owning a live document view model and a live collaboration
 * view model. It drives a shared tagger view model through idle, preview, session, session
 * completion and review modes, and re-raises its children's property changes as its own. State is
 * not stored but derived on every read from the tagger's open document, the live document's
 * session state and a scheduled-completion flag. Stopping a session first captures the sector
 * backlog. When the live document then closes, completion is scheduled and only runs once the
 * tagger reports it can close its document. The last persisted closing document becomes the one
 * offered for review.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;
using Renmevik.Component.TaggingSession;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
	public class LiveReplayViewModel : BindableObject, IDisposable, ILiveReplayViewModel, INotifyPropertyChanged
	{
		public event OpenEventButtonSettingsHandler OpenEventButtonSettingsRequested;

		private IComponentLogger m_logger;
		private bool m_supportsLiveCollaboration = true;

		public string Participant { get; set; } = string.Empty;

		/// <summary>
		/// Snapshot returned by Configuration; its PropertyChanged is re-raised as this object's
		/// Configuration change.
		/// </summary>
		private LiveReplayConfiguration m_configuration = new LiveReplayConfiguration();
		/// <summary>
		/// Records the sector backlog captured at StopSession so SessionCompletionProgress can
		/// measure how much of it has been worked off.
		/// </summary>
		private LiveReplayViewModel.SectorCompletionState m_sectorCompletionState = new LiveReplayViewModel.SectorCompletionState();
		/// <summary>
		/// Set when the live document closes during session completion. It stays true until
		/// TryPerformSessionCompletion succeeds, so State keeps reporting SessionCompletion while
		/// the tagger is still busy.
		/// </summary>
		private bool m_scheduledSessionCompletion;
		private LiveCollaborationViewModel m_liveCollaborationViewModel;
		private LiveDocumentViewModel m_liveDocumentViewModel;
		private ITaggerViewModel m_taggerViewModel;
		private IPresenterItemMatch m_documentForReview;

		public LiveReplayViewModel(IVideoComponentFactory videoComponentFactory, IPresenterContext presenterContext, ICaptureComponentFactory captureComponentFactory, IApplicationLifeCycle applicationLifeCycle = null)
		{
			m_liveCollaborationViewModel = new LiveCollaborationViewModel();
			m_liveCollaborationViewModel.PropertyChanged += OnLiveCollaborationViewModelPropertyChanged;

			m_liveDocumentViewModel = new LiveDocumentViewModel(videoComponentFactory, presenterContext,captureComponentFactory, applicationLifeCycle);
			m_liveDocumentViewModel.PropertyChanged += OnLiveDocumentViewModelPropertyChanged;
			m_liveDocumentViewModel.LiveDocumentClosing += OnLiveDocumentViewModelDocumentClosing;

			m_configuration.PropertyChanged += OnConfigurationPropertyChanged;
		}

		public bool SupportsLiveCollaboration
		{
			get => m_supportsLiveCollaboration;
			set
			{
				if (m_supportsLiveCollaboration == value)
					return;

				m_supportsLiveCollaboration = value;

				// Turning support off also forces collaboration off in the child's configuration;
				// the UseLiveCollaboration handler keeps it off if something turns it back on
				// later.
				if (!m_supportsLiveCollaboration)
					m_liveCollaborationViewModel.Configuration.UseLiveCollaboration = false;

				RaisePropertyChanged(nameof(SupportsLiveCollaboration));
			}
		}

		public IComponentLogger Logger
		{
			get => m_logger;
			set
			{
				if (value == m_logger)
					return;

				// Propagated to both children so all three log to the same target; no change
				// notification is raised for it.
				m_logger = value;
				m_liveCollaborationViewModel.Logger = value;
				m_liveDocumentViewModel.Logger = value;
			}
		}

		public ILiveDocumentViewModel LiveDocumentViewModel => m_liveDocumentViewModel;

		public ILiveCollaborationViewModel LiveCollaborationViewModel => m_liveCollaborationViewModel;

		/// <summary>
		/// The order of checks matters: having no open document wins over everything, a starting or
		/// running session wins over completion, and only then is the open document compared with
		/// DocumentForReview. Each read writes a log line, so bindings that re-read State add
		/// entries.
		/// </summary>
		public LiveReplayState State
		{
			get
			{
				if (TaggerViewModel?.PresenterItemDocument == null)
				{
					Logger?.LogInfo($"LiveReplayViewModel State: {LiveReplayState.Idle}");
					return LiveReplayState.Idle;
				}

				if (m_liveDocumentViewModel.State == LiveSessionState.SessionStarting || m_liveDocumentViewModel.State == LiveSessionState.SessionRunning)
				{
					Logger?.LogInfo($"LiveReplayViewModel State: {LiveReplayState.Session}");
					return LiveReplayState.Session;
				}

				if (m_liveDocumentViewModel.State == LiveSessionState.SessionCompleting || m_scheduledSessionCompletion)
				{
					Logger?.LogInfo($"LiveReplayViewModel State: {LiveReplayState.SessionCompletion}");
					return LiveReplayState.SessionCompletion;
				}

				// The live document view model may have switched to being connected before the tagger view model
				// has switched to the session's document; in that case, we need to pay attention to the m_scheduledSessionCompletion flag
				// to keep reporting that we are in session completion
				if (m_liveDocumentViewModel.State == LiveSessionState.Connected && m_scheduledSessionCompletion)
				{
					Logger?.LogInfo($"LiveReplayViewModel State: {LiveReplayState.SessionCompletion}");
					return LiveReplayState.SessionCompletion;
				}

				// Review means the tagger shows the document persisted at the end of the last
				// session; any other open document is treated as the live preview.
				if (TaggerViewModel?.PresenterItemDocument == DocumentForReview)
				{
					Logger?.LogInfo($"LiveReplayViewModel State: {LiveReplayState.Review}");
					return LiveReplayState.Review;
				}

				Logger?.LogInfo($"LiveReplayViewModel State: {LiveReplayState.Preview}");
				return LiveReplayState.Preview;
			}
		}

		/// <summary>
		/// Each read refreshes both sub-configurations from the children before returning the
		/// snapshot. The live document part can therefore raise its ConfigurationChanged during a
		/// plain read.
		/// </summary>
		public ILiveReplayConfiguration Configuration
		{
			get
			{
				m_configuration.LiveCollaborationConfiguration.DeepCopyFrom(LiveCollaborationViewModel.Configuration);
				m_configuration.LiveDocumentConfiguration.DeepCopyFrom(LiveDocumentViewModel.Configuration);

				return m_configuration;
			}
		}

		public ITaggerViewModel TaggerViewModel
		{
			get => m_taggerViewModel;
			// Moves the PropertyChanged subscription from the old tagger to the new one, then
			// applies the live-replay layout. Assigning null only unsubscribes, because
			// ConfigureTaggerViewModel returns early.
			set
			{
				if (m_taggerViewModel == value)
					return;

				if (m_taggerViewModel != null)
					m_taggerViewModel.PropertyChanged -= OnTaggerViewModelPropertyChanged;

				m_taggerViewModel = value;

				if (m_taggerViewModel != null)
					m_taggerViewModel.PropertyChanged += OnTaggerViewModelPropertyChanged;

				ConfigureTaggerViewModel();
			}
		}

		public void LoadFromConfiguration(ILiveReplayConfiguration configuration)
		{
			// The snapshot is filled first, then each child loads its own section, so the
			// Configuration change raised below sees the new values.
			m_configuration.DeepCopyFrom(configuration);

			m_liveDocumentViewModel.LoadFromConfiguration(configuration.LiveDocumentConfiguration);
			m_liveCollaborationViewModel.LoadFromConfiguration(configuration.LiveCollaborationConfiguration);

			RaisePropertyChanged(nameof(CanTryConnect));
			RaisePropertyChanged(nameof(Configuration));
		}

		public void OpenEventButtonSettingsPage()
		{
			OpenEventButtonSettingsRequested?.Invoke(this, Configuration.EventButton);
		}

		public bool CanTryConnect => m_liveDocumentViewModel.HasValidConfiguration && m_liveCollaborationViewModel.HasValidConfiguration;

		/// <summary>
		/// Throws InvalidOperationException unless both children have valid configurations. The
		/// document connects only when it says it can. A default session is booked for Participant
		/// only when collaboration is on and none exists yet, so repeated calls do not book again.
		/// </summary>
		public async Task Connect()
		{
			Logger?.LogInfo($"LiveReplayViewModel.Connect");

			if (!CanTryConnect) throw new InvalidOperationException("LiveReplayViewModel: cannot connect in the current state");

			if (m_liveDocumentViewModel.CanTryConnect)
			{
				await m_liveDocumentViewModel.Connect();
			}

			if (m_liveCollaborationViewModel.UseLiveCollaboration && m_liveCollaborationViewModel.CurrentSession == null)
			{
				await m_liveCollaborationViewModel.BookDefaultSession(Participant);
			}

			RaisePropertyChanged(nameof(State));
			RaisePropertyChanged(nameof(IsInPreview));
		}

		/// <summary>
		/// Reads State twice, so each evaluation logs up to two entries.
		/// </summary>
		public bool IsInPreview => State == LiveReplayState.Preview || State == LiveReplayState.Idle;

		/// <summary>
		/// Returns 1.0 when there is no tagger, or when the live document is not completing and the
		/// tagger can already close its document. Otherwise the result averages recording progress
		/// and sector progress equally; for example, recording 0.8 and sectors 0.4 give 0.5*0.8 +
		/// 0.5*0.4 = 0.6.
		/// </summary>
		public float SessionCompletionProgress
		{
			get
			{
				if (m_taggerViewModel == null)
				{
					return 1.0f;
				}

				if (m_liveDocumentViewModel.State != LiveSessionState.SessionCompleting && m_taggerViewModel.CanCloseDocument)
				{
					return 1.0f;
				}

				var documentRecordingProgress = m_liveDocumentViewModel.RecordingProgress;
				var sectorRecordingProgress = m_sectorCompletionState.ProgressFor(m_taggerViewModel.SectorCreationProgress.ImagesCreatedCount);

				const float recordingWeight = 0.5f;

				return recordingWeight * documentRecordingProgress + (1 - recordingWeight) * sectorRecordingProgress;
			}
		}

		/// <summary>
		/// With collaboration off, only the live document decides; with it on, a session must
		/// already be booked.
		/// </summary>
		public bool CanStartSession => m_liveDocumentViewModel.CanStartSession &&
		                               (!m_liveCollaborationViewModel.UseLiveCollaboration || m_liveCollaborationViewModel.CurrentSession != null);

		public void StartSession()
		{
			Logger?.LogInfo($"LiveReplayViewModel.StartSession");

			// The current play head is passed, or long.MaxValue when no tagger is attached. The
			// tagger is then set up according to the live document's RecordSession flag.
			m_liveDocumentViewModel.StartSession(GetPlayHeadPosition());
			ConfigureForSession(this.LiveDocumentViewModel.Configuration.RecordSession);
		}

		public void StopSession()
		{
			Logger?.LogInfo($"LiveReplayViewModel.StopSession");

			// Detaches collaboration, pauses playback and captures the sector backlog before the
			// live document is told to stop. This gives the completion progress its baseline
			// before the document starts completing.
			PrepareForSessionCompletion();
			m_liveDocumentViewModel.StopSession();
		}

		/// <summary>
		/// Each child is disposed and nulled only if still present. Assigning TaggerViewModel null
		/// removes the tagger subscription and leaves the tagger's layout untouched.
		/// </summary>
		public void Dispose()
		{
			if (m_liveDocumentViewModel != null) { m_liveDocumentViewModel.Dispose(); m_liveDocumentViewModel = null; }
			if (m_liveCollaborationViewModel != null) { m_liveCollaborationViewModel.Dispose(); m_liveCollaborationViewModel = null; }
			if (m_configuration != null) { m_configuration.PropertyChanged -= OnConfigurationPropertyChanged; m_configuration.EventButton = null; m_configuration = null; }
			TaggerViewModel = null;
		}

		/// <summary>
		/// Forwards child changes under this object's property names. A RecordingProgress change
		/// only refreshes completion progress, and only while completing.
		/// </summary>
		private void OnLiveDocumentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, nameof(ILiveDocumentViewModel.State)))
			{
				RaisePropertyChanged(nameof(State));
				RaisePropertyChanged(nameof(IsInPreview));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveDocumentViewModel.HasValidConfiguration)))
			{
				RaisePropertyChanged(nameof(State));
				RaisePropertyChanged(nameof(CanTryConnect));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveDocumentViewModel.Configuration)))
			{
				RaisePropertyChanged(nameof(Configuration));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveDocumentViewModel.CanStartSession)))
			{
				RaisePropertyChanged(nameof(CanStartSession));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveDocumentViewModel.RecordingProgress)))
			{
				UpdateCompletionProgress();
			}
		}

		/// <summary>
		/// Ignored in Idle and Review. In SessionCompletion the completion is scheduled and may run
		/// now or later; in Preview or Session the tagger is switched straight to the live
		/// document. A persisted closing document becomes the review candidate in every handled
		/// case.
		/// </summary>
		private void OnLiveDocumentViewModelDocumentClosing(ILiveDocumentViewModel sender, IPresenterItemMatch match, bool persisted)
		{
			if (State == LiveReplayState.Idle) return;

			if (State == LiveReplayState.Review) return;

			if (State == LiveReplayState.SessionCompletion)
			{
				PerformOrScheduleSessionCompletion();
			}
			else
			{
				SwitchLiveDocument();
			}

			if (persisted) DocumentForReview = match;
		}

		private void OnLiveCollaborationViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, nameof(ILiveCollaborationViewModel.CurrentSession)))
			{
				RaisePropertyChanged(nameof(LiveReplayViewModel.CanStartSession));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveCollaborationViewModel.Configuration)))
			{
				RaisePropertyChanged(nameof(LiveReplayViewModel.Configuration));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveCollaborationViewModel.IsConnecting)))
			{
				RaisePropertyChanged(nameof(State));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveCollaborationViewModel.HasValidConfiguration)))
			{
				RaisePropertyChanged(nameof(State));
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ILiveCollaborationViewModel.UseLiveCollaboration)))
			{
				// Enforces SupportsLiveCollaboration: if collaboration becomes enabled while
				// unsupported, it is switched straight back off.
				if (m_liveCollaborationViewModel != null && m_liveCollaborationViewModel.UseLiveCollaboration && !SupportsLiveCollaboration)
					m_liveCollaborationViewModel.Configuration.UseLiveCollaboration = false;
				RaisePropertyChanged(nameof(CanStartSession));
			}
		}

		private void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaisePropertyChanged(nameof(LiveReplayViewModel.Configuration));
		}

		#region document for review

		public IPresenterItemMatch DocumentForReview
		{
			get => m_documentForReview;
			private set
			{
				if (m_documentForReview == value)
					return;

				m_documentForReview = value;
				RaisePropertyChanged(nameof(DocumentForReview));
			}
		}

		/// <summary>
		/// Review can only start from Preview, with a tagger attached and a persisted document
		/// available.
		/// </summary>
		public bool CanReview => m_taggerViewModel != null && DocumentForReview != null && State == LiveReplayState.Preview;

		public void EnterReview()
		{
			Logger?.LogInfo($"LiveReplayViewModel.EnterReview");

			// Returns silently when review is not possible. The review layout is applied before
			// the document opens, so the tagger opens it in review mode.
			if (!CanReview) return;

			ConfigureForReview();
			TaggerViewModel.OpenDocument(DocumentForReview, DocumentForReview.ContentReference, PlayModeEnum.Review);

			RaisePropertyChanged(nameof(State));
			RaisePropertyChanged(nameof(IsInPreview));
		}

		public void ExitReview()
		{
			Logger?.LogInfo($"LiveReplayViewModel.ExitReview");

			// Reapplies the live-replay layout, then the preview settings, before reopening the
			// live document.
			ConfigureTaggerViewModel();
			ConfigureForPreview();

			TaggerViewModel.OpenDocument(m_liveDocumentViewModel.LiveDocument, m_liveDocumentViewModel.LiveDocument.ContentReference, PlayModeEnum.Normal);

			RaisePropertyChanged(nameof(State));
			RaisePropertyChanged(nameof(IsInPreview));
		}

		#endregion

		#region idle state

		/// <summary>
		/// Review layout turns off the live-replay behaviour, the add-event, live and jump buttons,
		/// and recording. It detaches any tagging session and marks the document as non-temporary.
		/// </summary>
		private void ConfigureForReview()
		{
			if (m_taggerViewModel == null)
				return;

			m_taggerViewModel.IsSplitscreenEnabled = false;

			m_taggerViewModel.IsLiveReplay = false;
			m_taggerViewModel.VideoPlayerViewModel.PlaybackRate = 1;

			var playbackControlsViewModel = m_taggerViewModel.PlaybackControlsViewModel;
			playbackControlsViewModel.HasSectorEditorButton = true;
			playbackControlsViewModel.HasAddEventButton = false;
			playbackControlsViewModel.HasJumpPositiveButton = false;
			playbackControlsViewModel.HasJogWheel = true;
			playbackControlsViewModel.HasLiveButton = false;
			playbackControlsViewModel.HasJumpNegativeButton = false;
			playbackControlsViewModel.HasJumpPositiveButton = false;
			playbackControlsViewModel.JumpNegativeSecs = 5;
			playbackControlsViewModel.JumpPositiveSecs = 5;
			playbackControlsViewModel.IsRecording = false;

			var videPlayerViewModel = m_taggerViewModel.VideoPlayerViewModel;
			videPlayerViewModel.IsLiveReplay = false;

			var navigatorViewModel = m_taggerViewModel.PresenterItemNavigatorViewModel;
			navigatorViewModel.AutoSelectNewSector = true;
			navigatorViewModel.AutoScrollToNewSector = false;

			// A panel with a single empty-label button replaces the session's event button panel.
			var emptyEventButtonPanel = new TaggingPanel();
			emptyEventButtonPanel.Tools.Add(new EventButton{ Label = string.Empty });
			m_taggerViewModel.TaggingViewModel.Panel = emptyEventButtonPanel;

			m_taggerViewModel.IsTemporaryDocument = false;
			m_taggerViewModel.TaggingSession = null;
		}

		public void EnterIdle()
		{
			Logger?.LogInfo($"LiveReplayViewModel.EnterIdle");

			// Expects a tagger to be attached. The property notifications let bindings re-read
			// State after the document is closed.
			m_taggerViewModel.CloseDocument();
			RaisePropertyChanged(nameof(State));
			RaisePropertyChanged(nameof(IsInPreview));
		}

		public void ExitIdle()
		{
			Logger?.LogInfo($"LiveReplayViewModel.ExitIdle");

			TaggerViewModel.OpenDocument(m_liveDocumentViewModel.LiveDocument, m_liveDocumentViewModel.LiveDocument.ContentReference, PlayModeEnum.Normal);

			RaisePropertyChanged(nameof(State));
			RaisePropertyChanged(nameof(IsInPreview));
		}

		#endregion

		#region live

		private void PrepareForSessionCompletion()
		{
			if (m_taggerViewModel == null)
				return;

			// The tagging session is removed from the tagger before its shared-to-local event map
			// is reset.
			if (m_taggerViewModel.TaggingSession != null)
			{
				var taggingSessionClient = m_taggerViewModel.TaggingSession;
				m_taggerViewModel.TaggingSession = null;
				taggingSessionClient.ResetSharedToLocalEventMap();
			}

			m_taggerViewModel.VideoPlayerViewModel.Pause();

			// The backlog is target minus created; for example, 120 images to create with 90
			// already created gives an initialLag of 30.
			m_sectorCompletionState.sectorTarget = m_taggerViewModel.SectorCreationProgress.TotalImagesToCreateCount;
			m_sectorCompletionState.initialLag = m_taggerViewModel.SectorCreationProgress.TotalImagesToCreateCount -
			                                     m_taggerViewModel.SectorCreationProgress.ImagesCreatedCount;
		}

		private void PerformOrScheduleSessionCompletion()
		{
			// The flag is set before the attempt so State reports SessionCompletion even when the
			// attempt has to wait.
			m_scheduledSessionCompletion = true;
			TryPerformSessionCompletion();
		}

		/// <summary>
		/// Runs only when completion is scheduled, a tagger is attached and it can close its
		/// document. Otherwise it is retried when the tagger raises CanCloseDocument. On success it
		/// switches back to the live document in preview, clears the flag and resets the sector
		/// state.
		/// </summary>
		private void TryPerformSessionCompletion()
		{
			if (!m_scheduledSessionCompletion)
				return;

			if (m_taggerViewModel == null)
				return;

			if (!m_taggerViewModel.CanCloseDocument)
				return;

			ConfigureForPreview();

			SwitchLiveDocument();
			m_scheduledSessionCompletion = false;
			m_sectorCompletionState.Reset();
			RaisePropertyChanged(nameof(State));
			RaisePropertyChanged(nameof(IsInPreview));
		}

		private void SwitchLiveDocument()
		{
			TaggerViewModel.OpenDocument(m_liveDocumentViewModel.LiveDocument, m_liveDocumentViewModel.LiveDocument.ContentReference, PlayModeEnum.Normal);
		}

		/// <summary>
		/// Live-replay layout: playback follows the live edge at a 1 s offset with 2.5 s tolerance,
		/// and new sectors are scrolled to but not selected.
		/// </summary>
		private void ConfigureTaggerViewModel()
		{
			if (m_taggerViewModel == null)
				return;

			m_taggerViewModel.IsSplitscreenEnabled = false;

			m_taggerViewModel.IsLiveReplay = true;
			m_taggerViewModel.PresenterItemNavigatorViewModel.IsExpanded = false;
			m_taggerViewModel.VideoPlayerViewModel.PlaybackRate = 1;

			var playbackControlsViewModel = m_taggerViewModel.PlaybackControlsViewModel;
			playbackControlsViewModel.HasSectorEditorButton = false;
			playbackControlsViewModel.HasAddEventButton = true;
			playbackControlsViewModel.HasJumpPositiveButton = true;
			playbackControlsViewModel.HasJogWheel = true;
			playbackControlsViewModel.HasLiveButton = true;
			playbackControlsViewModel.HasJumpNegativeButton = true;
			playbackControlsViewModel.HasJumpPositiveButton = true;
			playbackControlsViewModel.JumpNegativeSecs = 5;
			playbackControlsViewModel.JumpPositiveSecs = 5;

			var videoPlayerViewModel = m_taggerViewModel.VideoPlayerViewModel;
			videoPlayerViewModel.IsLiveReplay = true;
			videoPlayerViewModel.LiveOffset = TimeConversion.SecondsToReferenceTime(1.0f);
			videoPlayerViewModel.LiveOffsetTolerance = TimeConversion.SecondsToReferenceTime(2.5f);

			var navigatorViewModel = m_taggerViewModel.PresenterItemNavigatorViewModel;
			navigatorViewModel.AutoSelectNewSector = false;
			navigatorViewModel.AutoScrollToNewSector = true;
		}

		/// <summary>
		/// A recording session produces a non-temporary document. The event button panel is
		/// replaced only when a button is configured.
		/// </summary>
		private void ConfigureForSession(bool recording)
		{
			if (m_taggerViewModel == null)
				return;

			var playbackControlsViewModel = m_taggerViewModel.PlaybackControlsViewModel;
			playbackControlsViewModel.IsRecording = recording;

			if (m_configuration?.EventButton != null)
			{
				var buttonPanel = new TaggingPanel();
				buttonPanel.Tools.Add(m_configuration.EventButton);
				m_taggerViewModel.TaggingViewModel.Panel = buttonPanel;
			}

			m_taggerViewModel.IsTemporaryDocument = !recording;

			// With an active collaboration session, the session's clock is driven by the live
			// document's clock and the session is attached to the tagger. Otherwise the tagger
			// gets no tagging session.
			if (m_liveCollaborationViewModel.UseLiveCollaboration && m_liveCollaborationViewModel.CurrentSession != null)
			{
				m_liveCollaborationViewModel.CurrentSession.Clock = new MediaToTaggingSessionClock(m_liveDocumentViewModel.Clock);
				try
				{
					// The returned task is not awaited, so the catch covers only exceptions thrown
					// before the call returns; the session is attached either way.
					m_liveCollaborationViewModel.CurrentSession.ReportActivityAsync(recording ? ActivityReport.Recording : ActivityReport.Presenting);
				}
				catch
				{

				}
				m_taggerViewModel.TaggingSession = m_liveCollaborationViewModel.CurrentSession;
			}
			else
			{
				m_taggerViewModel.TaggingSession = null;
			}
		}

		/// <summary>
		/// Preview detaches any tagging session and marks the document as temporary.
		/// </summary>
		private void ConfigureForPreview()
		{
			if (m_taggerViewModel == null)
				return;

			if (m_taggerViewModel.TaggingSession != null)
			{
				var taggingSessionClient = m_taggerViewModel.TaggingSession;
				m_taggerViewModel.TaggingSession = null;
				taggingSessionClient.ResetSharedToLocalEventMap();
			}

			m_taggerViewModel.IsTemporaryDocument = true;
			m_taggerViewModel.VideoPlayerViewModel.PlaybackRate = 1;
		}

		private long GetPlayHeadPosition()
		{
			if (m_taggerViewModel == null)
				return long.MaxValue;

			return m_taggerViewModel.VideoPlayerViewModel.VideoPosition;
		}

		/// <summary>
		/// A CanCloseDocument change re-evaluates State and retries a scheduled completion.
		/// </summary>
		private void OnTaggerViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.SectorCreationProgress)))
			{
				UpdateCompletionProgress();
			}
			else if (BindableObject.IsProperty(sender, e, nameof(ITaggerViewModel.CanCloseDocument)))
			{
				RaisePropertyChanged(nameof(State));
				TryPerformSessionCompletion();
			}
		}

		private void UpdateCompletionProgress()
		{
			// Progress is only re-raised while the live document is completing or a completion is
			// scheduled.
			if (LiveDocumentViewModel.State != LiveSessionState.SessionCompleting && !m_scheduledSessionCompletion)
			{
				return;
			}

			RaisePropertyChanged(nameof(LiveReplayViewModel.SessionCompletionProgress));
		}

		private class SectorCompletionState
		{
			public long initialLag = -1;
			public long sectorTarget;
			public bool updateSectorProgress = true;

			public void Reset()
			{
				initialLag = -1;
				sectorTarget = 0;
			}

			public float ProgressFor(int completedSectors)
			{
				// A reset state (-1) or a zero backlog makes the sector part count as done.
				if (initialLag <= 0)
				{
					// return constant value defining session completion time
					return 1.0f;
				}

				// The result is not clamped. With a target of 120 and an initialLag of 30, 105
				// completed sectors give 1 - 15/30 = 0.5, and more than 120 completed give a value
				// above 1.
				var sectorsToCreate = sectorTarget - completedSectors;
				var progressFromSectors = (1.0f - ((float)sectorsToCreate / initialLag));
				return progressFromSectors;
			}
		}
		#endregion
	}
}
