/*
 * Declares read-only playback status for a presenter item match: formatted position and duration,
 * document name, play state, segment count and selection, and a key position delta.
 */
using Renmevik.Model.Presenter;
using System.Windows.Input;

namespace Renmevik.ViewModel.Tagger
{
	public interface IVideoPlayerStatusViewModel : IViewModelBase
	{
		#region Properties

		/// <summary>
		/// The match has a setter only, so callers supply it but cannot read it back.
		/// </summary>
		IPresenterItemMatch PresenterItemMatch { set; }

		string FormattedVideoPosition { get; }

		string DocumentName { get; }

		string FormattedVideoDuration { get; }

		ICommand TogglePlayPauseCommand { get; }

		int TotalSegmentCount { get; }

		bool IsSegmentSelected { get; }

		string SelectedSegmentName { get; }

		int SelectedSegmentIndex { get; }

		long KeyPositionDeltaTime { get; }

		bool IsPlaying { get; }

		#endregion Properties
	}
}
