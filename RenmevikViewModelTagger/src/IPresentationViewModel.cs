using Renmevik.Model.Presenter;
using System;
using System.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Contract for presentation playback of a playlist of presenter items, with an optional audio
	/// comment.
	/// </summary>
	public interface IPresentationViewModel : IViewModelBase, IDisposable
	{
		#region Events

		/// <summary>
		/// Raised when playback reached last SectionCueOut of the playlist.
		/// </summary>
		event EventHandler LastSectionCueOutReached;

		#endregion Events

		#region Properties

		/// <summary>
		/// Toggle between play and pause states
		/// </summary>
		ICommand TogglePlayPauseCommand { get; }

		/// <summary>
		/// Toggle between play and pause states
		/// </summary>
		ICommand TogglePlayPauseAudioCommand { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Same action as TogglePlayPauseCommand, for callers that do not use commands.
		/// </summary>
		void TogglePlayPause();

		/// <summary>
		/// Toggles the audio comment, not the video.
		/// </summary>
		void TogglePlayPauseAudioComment();

		#endregion Methods

		#region Properties

		IPresenterItem PresenterItem { get; set; }

		string PresenterItemName { get; }

		string PresenterItemDescription { get; }

		int TotalPresenterItemCount { get; }

		/// <summary>
		/// Position of the current item among the TotalPresenterItemCount items.
		/// </summary>
		int PresenterItemIndex { get; }

		bool IsPlaying { get; }

		bool IsReady { get; }

		bool HasAudioComment { get; }

		bool IsAudioCommentPlaying { get; }

		string FormattedVideoPosition { get; }

		/// <summary>
		/// Tells whether a section slide is shown at a section boundary.
		/// </summary>
		bool ShouldDisplaySectionSlide { get; set; }

		#endregion Properties
	}
}
