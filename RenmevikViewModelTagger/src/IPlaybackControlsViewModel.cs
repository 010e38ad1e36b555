/*
 * Declares the state of a playback control bar: which buttons and panels are present, expansion
 * flags, jump distances, fixed section heights, and derived read-only heights. User actions leave
 * through four parameterless events. Each event has a Raise method with the matching name, so a
 * view can call that method to fire it and listeners only subscribe to the events.
 */
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	public interface IPlaybackControlsViewModel : INotifyPropertyChanged
	{
		#region Events

		event EventHandler OpenSectorEditorRequested;

		event EventHandler AddEventRequested;

		event EventHandler TogglePlayPauseRequested;

		event EventHandler JumpToLiveRequested;

		#endregion Events

		#region Properties

		bool IsEditable { get; set; }

		bool HasSectorEditorButton { get; set; }

		bool HasAddEventButton { get; set; }

		bool HasJogWheel { get; set; }

		bool HasLiveButton { get; set; }

		bool HasJumpNegativeButton { get; set; }

		bool HasJumpPositiveButton { get; set; }

		bool HasRecordingStatusView { get; set; }

		bool IsRecording { get; set; }

		/// <summary>
		/// Jump distances are doubles in seconds. The tagger interfaces keep positions as long
		/// values elsewhere, so convert between the two when you combine them.
		/// </summary>
		double JumpNegativeSecs { get; set; }

		double JumpPositiveSecs { get; set; }

		bool IsExpanded { get; set; }

		bool IsToolbarExpanded { get; set; }

		bool IsThinTimelineExpanded { get; set; }

		bool IsLargeTimelineExpanded1 { get; set; }

		bool IsLargeTimelineExpanded2 { get; set; }

		SectorMarkerDisplayMode SectorMarkerDisplayMode { get; set; }

		SectorEditorButtonDisplayMode SectorEditorButtonDisplayMode { get; set; }

		bool IsPlayheadEnabled { get; set; }

		bool IsJogging { get; set; }

		float StaticTimecodeHeight { get; set; }

		float StaticThinTimelineHeight { get; set; }

		float StaticLargeTimelineHeight { get; set; }

		float StaticToolbarHeight { get; set; }

		/// <summary>
		/// Only a getter is declared here, unlike the settable IsLargeTimelineExpanded1 and
		/// IsLargeTimelineExpanded2 flags, so callers cannot assign this value directly.
		/// </summary>
		bool IsLargeTimelineExpanded { get; }

		bool AreJoggingDependentControlsVisible { get; }

		/// <summary>
		/// These dynamic heights have getters only, while the Static heights above are settable.
		/// Callers can supply the fixed sizes but can only read these.
		/// </summary>
		float DynamicHeight { get; }

		float DynamicTimelineHeight { get; }

		bool IsTimecodeExpanded { get; set; }

		#endregion Properties

		#region RaiseOpenSectorEditorRequested

		void RaiseOpenSectorEditorRequested();

		#endregion RaiseOpenSectorEditorRequested

		#region RaiseAddEventRequested

		void RaiseAddEventRequested();

		#endregion RaiseAddEventRequested

		#region RaiseTogglePlayPauseRequested

		void RaiseTogglePlayPauseRequested();

		#endregion RaiseTogglePlayPauseRequested

		#region RaiseJumpToLiveRequested

		void RaiseJumpToLiveRequested();

		#endregion RaiseJumpToLiveRequested
	}
}
