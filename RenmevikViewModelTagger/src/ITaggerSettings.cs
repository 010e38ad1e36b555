/*
 * Adds tagger settings to ISettings: playback rate, key-position behaviour, navigator visibility,
 * and a library-cleaner flag.
 */
namespace Renmevik.ViewModel.Tagger
{
	public interface ITaggerSettings : ISettings
	{
		#region Properties

		double PlaybackRate { get; set; }

		bool PauseOnKeyPosition { get; set; }

		bool KeepKeyPositionSelectedOnPlay { get; set; }

		bool ShowMatchNavigator { get; set; }

		bool MustRunLibraryCleaner { get; set; }

		#endregion Properties
	}
}
