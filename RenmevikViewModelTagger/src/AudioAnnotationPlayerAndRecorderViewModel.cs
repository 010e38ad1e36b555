/*
 * Puts playing, recording and deleting the audio comments of one annotatable item behind guarded
 * calls. The player, made only when a video factory is given, plays the last entry of the item's
 * AudioCommentList. The recorder view model, made only when a capture factory is given, records
 * onto the item, and Delete clears the list. Each Start, Stop and Delete call checks its Can
 * property first and returns quietly when it is false, so the view may call it at any time.
 * Playing and recording exclude each other, since each start test requires the other to be idle.
 * Player events, recorder events, activation and item changes all end in RaiseStateChanged,
 * because one change can flip several of the derived flags.
 */
using System;
using Renmevik.Component.Media;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Plays, records and deletes the audio annotation of one item (AnnotatableItem): playing goes
	/// through an audio player of the video component factory, recording through 011's
	/// AudioAnnotationRecorderViewModel (active while this view model is).
	/// </summary>
	public class AudioAnnotationPlayerAndRecorderViewModel : DisposableViewModelBase, IAudioAnnotationPlayerAndRecorderViewModel
	{
		#region Fields

		/// <summary>
		/// Null when no video component factory was passed; every member that touches it checks for
		/// null first or goes through IsPlayingEnabled.
		/// </summary>
		private IAudioPlayer m_audioPlayer;
		/// <summary>
		/// Null when no capture factory was passed, which keeps IsRecordingEnabled, and with it
		/// every recording call, false.
		/// </summary>
		private AudioAnnotationRecorderViewModel m_recorderViewModel;
		private IAnnotatableItem m_annotatableItem;
		/// <summary>
		/// Gates recording only, through IsRecordingEnabled. Playing does not test it, but
		/// deactivating stops any play.
		/// </summary>
		private bool m_isActive;

		#endregion Fields

		#region Construction/destruction

		/// <summary>
		/// Either factory may be null, which leaves that half unavailable. MediaEnded shares the
		/// state handler because the end of the media changes IsPlaying.
		/// </summary>
		public AudioAnnotationPlayerAndRecorderViewModel(IVideoComponentFactory videoComponentFactory, ICaptureComponentFactory captureComponentFactory, ICompositionView compositionView)
		{
			if (videoComponentFactory != null)
			{
				m_audioPlayer = videoComponentFactory.CreateAudioPlayer(compositionView);
				m_audioPlayer.AudioPlayerStateChanged += AudioPlayer_StateChanged;
				m_audioPlayer.MediaEnded += AudioPlayer_StateChanged;
				m_audioPlayer.MediaFailed += AudioPlayer_MediaFailed;
			}
			if (captureComponentFactory != null)
			{
				m_recorderViewModel = new AudioAnnotationRecorderViewModel(captureComponentFactory);
				m_recorderViewModel.RecorderStateChanged += Recorder_StateChanged;
				m_recorderViewModel.RecordingStopped += Recorder_RecordingStopped;
			}
		}

		/// <summary>
		/// Unsubscribes from the player and recorder before disposing them, so that none of their
		/// handlers runs on this object after this point.
		/// </summary>
		protected override void DisposeDerived()
		{
			if (m_audioPlayer != null)
			{
				m_audioPlayer.AudioPlayerStateChanged -= AudioPlayer_StateChanged;
				m_audioPlayer.MediaEnded -= AudioPlayer_StateChanged;
				m_audioPlayer.MediaFailed -= AudioPlayer_MediaFailed;
				m_audioPlayer.Dispose();
				m_audioPlayer = null;
			}
			if (m_recorderViewModel != null)
			{
				m_recorderViewModel.RecorderStateChanged -= Recorder_StateChanged;
				m_recorderViewModel.RecordingStopped -= Recorder_RecordingStopped;
				m_recorderViewModel.Dispose();
				m_recorderViewModel = null;
			}
			m_annotatableItem = null;
			base.DisposeDerived();
		}

		#endregion Construction/destruction

		#region IMainViewModel

		public void Activate(bool isActive)
		{
			// Setting the same value again does nothing and raises no notifications.
			if (m_isActive == isActive)
				return;
			// Play stops before the flag changes. The recorder follows the same activation state,
			// and IsRecordingEnabled depends on m_isActive, which is why the state flags are
			// raised afterwards.
			if (!isActive)
				StopPlay();
			m_isActive = isActive;
			m_recorderViewModel?.Activate(isActive);
			RaiseStateChanged();
			RaisePropertyChanged("IsActive");
		}

		public bool IsActive => m_isActive;

		#endregion IMainViewModel

		#region Annotatable Item

		/// <summary>
		/// Changing the item stops the play of the previous one.
		/// </summary>
		public IAnnotatableItem AnnotatableItem
		{
			get { return m_annotatableItem; }
			set
			{
				// The comparison is by reference; assigning the current item again keeps any play
				// going.
				if (m_annotatableItem == value)
					return;
				StopPlay();
				m_annotatableItem = value;
				RaisePropertyChanged("AnnotatableItem");
				RaiseStateChanged();
			}
		}

		private AudioComment CurrentAudioComment
		{
			get
			{
				var list = m_annotatableItem?.AudioCommentList;
				// The newest comment is the last entry; for example, a list of three comments
				// gives index 2. A null item, a null list or an empty list gives null, which turns
				// IsPlayingEnabled off.
				return list == null || list.Count == 0 ? null : list[list.Count - 1];
			}
		}

		#endregion

		#region Play

		public void StartPlay()
		{
			if (!CanStartPlay)
				return;
			LastError = null;
			// CanStartPlay has already required a player and a current comment with a non-null
			// AudioURL.
			m_audioPlayer.Play(CurrentAudioComment.AudioURL);
			RaiseStateChanged();
		}

		public void StopPlay()
		{
			if (!CanStopPlay)
				return;
			m_audioPlayer.Stop();
			RaiseStateChanged();
		}

		public bool IsPlayingEnabled => m_audioPlayer != null && CurrentAudioComment != null && CurrentAudioComment.AudioURL != null;

		public bool CanStartPlay => IsPlayingEnabled && !IsPlaying && !IsRecording;

		public bool CanStopPlay => IsPlaying;

		public bool IsPlaying => m_audioPlayer != null && m_audioPlayer.AudioPlayerState == AudioPlayerState.Playing;

		public long PlayingPosition => m_audioPlayer == null ? 0 : m_audioPlayer.Position;

		public long PlayingDuration => m_audioPlayer == null ? 0 : m_audioPlayer.Duration;

		#endregion

		#region Recording

		public void StartRecord()
		{
			if (!CanStartRecord)
				return;
			LastError = null;
			// m_recorderViewModel cannot be null here, because CanStartRecord implies
			// IsRecordingEnabled.
			m_recorderViewModel.StartRecord(m_annotatableItem);
			RaiseStateChanged();
		}

		public void StopRecord()
		{
			if (!CanStopRecord)
				return;
			m_recorderViewModel.StopRecord();
			RaiseStateChanged();
		}

		public bool IsRecordingEnabled => m_recorderViewModel != null && m_isActive && m_annotatableItem != null;

		/// <summary>
		/// Besides being idle on both sides, the recorder must report Ready, so a recorder in any
		/// other state blocks a new recording.
		/// </summary>
		public bool CanStartRecord => IsRecordingEnabled && !IsRecording && !IsPlaying && m_recorderViewModel.RecorderState == RecorderState.Ready;

		public bool CanStopRecord => IsRecording;

		public bool IsRecording => m_recorderViewModel != null && m_recorderViewModel.RecorderState == RecorderState.Recording;

		public long RecordedDuration => m_recorderViewModel == null ? 0 : m_recorderViewModel.RecordedDuration;

		#endregion

		#region Delete audio annotation

		/// <summary>
		/// The test reads the item's AnnotationCount rather than the count of the audio list. It is
		/// false while a recording is running.
		/// </summary>
		public bool CanDelete => m_annotatableItem != null && m_annotatableItem.AnnotationCount > 0 && !IsRecording;

		/// <summary>
		/// Drops the item's audio annotations and saves the item.
		/// </summary>
		public void Delete()
		{
			if (!CanDelete)
				return;
			// Play is stopped before the list is emptied, so the player does not go on with a
			// comment that has been removed.
			StopPlay();
			m_annotatableItem.AudioCommentList.Clear();
			(m_annotatableItem as IPresenterItemPersist)?.UpdateDB(PresenterItemPropertyEnum.AllProperties);
			RaiseStateChanged();
		}

		#endregion

		public Exception LastError { get; private set; }

		public event AudioRecordingFinishedHandler AudioRecordingFinished;

		#region Event handlers

		private void AudioPlayer_StateChanged(object sender, AudioEventArgs e)
		{
			RaiseStateChanged();
		}

		private void AudioPlayer_MediaFailed(object sender, AudioExceptionEventArgs e)
		{
			// The player's exception is kept for the view; the next StartPlay or StartRecord sets
			// it back to null.
			LastError = e.Exception;
			RaisePropertyChanged("LastError");
			RaiseStateChanged();
		}

		private void Recorder_StateChanged(IAnnotatableItem annotatableItem, RecorderState oldState, RecorderState newState)
		{
			RaiseStateChanged();
		}

		private void Recorder_RecordingStopped(IAnnotatableItem annotatableItem, Exception error)
		{
			// A null error means the recording succeeded. Only then does AudioRecordingFinished
			// fire, with the item the recorder reports rather than the current AnnotatableItem.
			LastError = error;
			RaiseStateChanged();
			if (error == null)
				AudioRecordingFinished?.Invoke(this, annotatableItem);
		}

		/// <summary>
		/// Covers the flags that depend on player, recorder or item state; IsActive and LastError
		/// are raised by the code that changes them.
		/// </summary>
		private void RaiseStateChanged()
		{
			RaisePropertyChanged("IsPlaying");
			RaisePropertyChanged("IsPlayingEnabled");
			RaisePropertyChanged("CanStartPlay");
			RaisePropertyChanged("CanStopPlay");
			RaisePropertyChanged("IsRecording");
			RaisePropertyChanged("IsRecordingEnabled");
			RaisePropertyChanged("CanStartRecord");
			RaisePropertyChanged("CanStopRecord");
			RaisePropertyChanged("CanDelete");
		}

		#endregion Event handlers
	}
}
