using Renmevik.Common;
using Renmevik.DCP.Utilities;
using Renmevik.ViewModel.Media;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// This class is used to store the settings of the modified tagger form
	/// </summary>
	public class TaggerSettings : ITaggerSettings, ISettings
	{
		#region Option keys

		/// <summary>
		/// These keys are declared but not read or written anywhere in this class.
		/// </summary>
		const string PLAYBACKRATE_OPTION_KEY = "playbackRate";
		const string SHOW_MATCH_NAVIGATOR_OPTION_KEY = "showMatchNavigator";
		const string PAUSEONKP_OPTION_KEY= "pauseOnKeyPosition";
		const string MUST_RUN_LIBRARY_CLEANER = "mustRunLibraryCleaner";
		
		#endregion

		#region Fields

		private double m_playbackRate = 1.0;

		private bool m_pauseOnKeyPosition = true;
		private bool m_keepKeyPositionSelectedOnPlay = false;
		private bool m_showMatchNavigator = false;
		private bool m_mustRunLibraryCleaner = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor - reads the tagger settings
		/// </summary>
		public TaggerSettings()
		{
			// ReadTaggerSettings has an empty body, so a new instance always starts with the field
			// defaults.
			ReadTaggerSettings();
		}

		#endregion

		#region Settings

		private void ReadTaggerSettings()
		{
		}

		/// <summary>
		/// Get or set the playback rate
		/// </summary>
		public double PlaybackRate
		{
			get { return m_playbackRate; }
			// The setter accepts any value without a range check and raises no change
			// notification.
			set { m_playbackRate = value; }
		}

		/// <summary>
		/// Pause on key position or not
		/// </summary>
		public bool PauseOnKeyPosition
		{
			get { return m_pauseOnKeyPosition; }
			set { m_pauseOnKeyPosition = value; }
		}

		/// <summary>
		/// Keep the key position selected when pausing
		/// </summary>
		public bool KeepKeyPositionSelectedOnPlay
		{
			get { return m_keepKeyPositionSelectedOnPlay; }
			set { m_keepKeyPositionSelectedOnPlay = value; }
		}

		/// <summary>
		/// Determines whether to show the PresenterItem navigator
		/// </summary>
		public bool ShowMatchNavigator
		{
			get { return m_showMatchNavigator; }
			set { m_showMatchNavigator = value; }
		}

		/// <summary>
		/// Determines if the the library cleaner must be run to sync tagger root to the media corpus
		/// </summary>
		public bool MustRunLibraryCleaner
		{
			get { return m_mustRunLibraryCleaner; }
			set { m_mustRunLibraryCleaner = value; }
		}

		#endregion
	}
}
