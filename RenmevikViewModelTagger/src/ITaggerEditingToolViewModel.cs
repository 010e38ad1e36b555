/*
 * Extends the editing tool view model with settable flags that show or hide the tagger's
 * navigator, bars, toolbars, timelines, playback controls and sector navigation.
 */
using Renmevik.ViewModel.Media;

namespace Renmevik.ViewModel.Tagger
{
	public interface ITaggerEditingToolViewModel : IEditingToolViewModel
	{
		bool ShowMatchNavigator { get; set; }

		bool ShowNavigationBar { get; set; }

		bool ShowDrawingToolbar { get; set; }

		bool ShowPlaybackControls { get; set; }

		bool ShowMiniTimeline { get; set; }

		bool ShowLargeTimeline { get; set; }

		bool ShowPlaybackToolbar { get; set; }

		bool AllowSectorNavigation { get; set; }
	}
}
