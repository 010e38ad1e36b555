using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using Renmevik.Common;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Container for the easy capture settings
	/// Note that this class needs to be serializable according to the following document
	/// http://msdn.microsoft.com/en-us/library/ms229752.aspx
	/// </summary>
	public class EasyCaptureSettings : BindableObject, Session.IEasyCaptureSettings
	{
		private bool m_showAudioPlayer;
		private string m_currentDCPRefString;
		private bool m_showCaptureGrid;


		/// <summary>
		/// Whether or not to show help balloons
		/// </summary>
        private bool m_showHelp = true;
                
		/// <summary>
		/// Whether or not to show the intro help page
		/// </summary>
        private bool m_showIntro = true;

		/// <summary>
		/// Whether or not to use cellular data connection
		/// </summary>
		private bool m_useCellularData = true;

		/// <summary>
		/// Whether or not to show the segement navigator during playback
		/// </summary>
		private bool m_showSegmentNavigator = true;

		/// <summary>
		/// Whether or not sound is enabled
		/// </summary>
		private bool m_enableSound = true;

		/// <summary>
		/// Doc to animate at startup
		/// </summary>
		private string m_liveDocumentReference;

		/// <summary>
		/// Default recording profile
		/// </summary>
		private Session.EncodingProfileSettings m_recordingProfile;

		/// <summary>
		/// Default streaming profile
		/// </summary>
		private Session.EncodingProfileSettings m_streamingProfile;

		/// <summary>
		/// Collection to download to
		/// </summary>
		private long m_defaultDownloadToCollection = -1L;

		/// <summary>
		/// Default Channel
		/// </summary>
		private long m_defaultBrandedChannel = -1;

		/// <summary>
		/// Default max preview delay
		/// </summary>
		private int m_livePreviewMaxDelay = 40;

		/// <summary>
		/// Version of the serialized class
		/// </summary>
		private string m_version = LATEST_VERSION;


		#region Key constants definitions

		/// <summary>
		/// Stores the ShowHelp setting in the QSettings
		/// </summary>
		private const string SHOW_HELP_OPTION_KEY = "showHelp";

		/// <summary>
		/// Stores the ShowIntro setting in the QSettings
		/// </summary>
		private const string SHOW_INTRO_OPTION_KEY = "showIntro";

		/// <summary>
		/// Stores the UseCellularData setting in the QSettings
		/// </summary>
		private const string USE_CELLULARDATA_OPTION_KEY = "useCellularData";

		/// <summary>
		/// Stores whether to show the audio player
		/// </summary>
		private const string SHOW_AUDIO_PLAYER_OPTION_KEY = "showAudioPlayer";

		/// <summary>
		/// Stores whether to show the segment navigator
		/// </summary>
		private const string SHOW_SEGMENT_NAVIGATOR_OPTION_KEY = "showSegmentNavigator";
		
		/// <summary>
		/// Stores whether sound is enabled
		/// </summary>
		private const string ENABLE_SOUND_OPTION_KEY = "enableSound";

		/// <summary>
		/// Stores the recording profile
		/// </summary>
		private const string RECORDING_PROFILE_BASE_KEY = "recording";

		/// <summary>
		/// Stores the streaming profile
		/// </summary>
		private const string STREAMING_PROFILE_BASE_KEY = "streaming";

		/// <summary>
		/// Should the capture grid be shown
		/// </summary>
		private const string SHOW_CAPTURE_GRID_OPTION_KEY = "showCaptureGrid";

		/// <summary>
		/// Current DCPRef being used for the video source
		/// </summary>
		private const string CURRENT_DCPREFSTRING_KEY = "currentDCPRefString";

		/// <summary>
		/// Collection to download to
		/// </summary>
		private const string DEFAULT_DOWNLOADCOLLECTION_KEY = "defaultDownloadCollection";

		/// <summary>
		/// Default max preview delay
		/// </summary>
		private const string DEFAULT_LIVEPREVIEWMAXDELAY_KEY = "defaultMaxPreviewDelay";

		/// <summary>
		/// Default calue for the  DCPRef string, used to know when not to select a camera from the combo
		/// </summary>
		private const string DEFAULT_DCPREF_STRING = "undefined";
		
		/// <summary>
		/// Last branded channel used
		/// </summary>
		private const string BRANDED_CHANNEL = "lastBrandedChannel";

		/// <summary>
		/// DocumentToLiveon
		/// </summary>
		private const string LIVEDOCUMENTREFERENCE_KEY = "LiveDocumentReference";
		
		/// <summary>
		/// Latest version of the class
		/// </summary>
		private const string LATEST_VERSION = "1.0";

		#endregion
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public EasyCaptureSettings()
		{
			// The recording profile starts at iFrame with factor 1.0 and the streaming profile at
			// Medium with 0.6; both are created before ReadEasyCaptureSettings runs, so that
			// method may rely on them being non-null.
			m_recordingProfile = new Session.EncodingProfileSettings(RECORDING_PROFILE_BASE_KEY, Session.EncodingProfileEnum.iFrame, 1.0f);
			m_streamingProfile = new Session.EncodingProfileSettings(STREAMING_PROFILE_BASE_KEY, Session.EncodingProfileEnum.Medium, 0.6f);
			ReadEasyCaptureSettings();
		}

		#region ISerializable Members

		/// <summary>
		/// Property that identifies the version of the serialized object
		/// </summary>
		public string Version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		/// <summary>
		/// Validates the state of the current object and fixes whatever necessary
		/// This method should be called when restoring the settings so that the settings
		/// object is in a proper state in case of a version change, etc...
		/// For example, new settings were added since the previous version
		/// </summary>
		public void Validate()
		{
			// System.Version throws on a null or malformed string, so a deserialized Version such
			// as "" or "abc" makes Validate throw instead of upgrading.
			System.Version curVersion = new System.Version(this.Version);
			System.Version newVersion = new System.Version(LATEST_VERSION);

			// Version compares component by component: "0.9" is below "1.0", while "1.0" equals it
			// and skips this block.
			if (curVersion < newVersion)
			{
				// No settings need to be upgraded
			}

			// Set version to latest version since we should now have latest version of the settings
			Version = LATEST_VERSION;
		}

		/// <summary>
		/// Method called by the serialization infrastructure to serialized information
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Serializing through ISerializable always throws; the members of this class cannot be
			// written out by this method.
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Reads the easy capture settings; all properties keep their default values.
		/// </summary>
		private void ReadEasyCaptureSettings()
		{
		}


		#endregion


		#region EasyCaptureSetting properties

		/// <summary>
		/// Gets or sets a value indicating whether to show help files.
		/// </summary>
		/// <value><c>true</c> if [show help]; otherwise, <c>false</c>.</value>
		public bool ShowHelp
		{
			get { return m_showHelp; }
            set
            {
                // Setting ShowHelp also sets ShowIntro to the same value and raises ShowIntro's
                // change before ShowHelp's own notification; setting ShowIntro alone leaves
                // ShowHelp untouched.
                m_showHelp = value;
                ShowIntro = value;
                RaisePropertyChanged("ShowHelp");
            }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the intro help page.
		/// </summary>
		/// <value><c>true</c> if show intro; otherwise, <c>false</c>.</value>
		public bool ShowIntro
		{
			get
			{
				return m_showIntro;
			}
			set
			{
				m_showIntro = value;
				RaisePropertyChanged("ShowIntro");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use cellular data connection
		/// </summary>
		/// <value><c>true</c> if [use cellular data]; otherwise, <c>false</c>.</value>
		public bool UseCellularData
		{
			get { return m_useCellularData; }
			set
			{
				// Unlike the other setters, this one raises PropertyChanged only when the value
				// actually changes, so assigning the current value fires no event.
				if (m_useCellularData != value) //Necessary to broadcast raise event.
				{
					m_useCellularData = value;
					RaisePropertyChanged("UseCellularData");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the audio player during playback
		/// </summary>
		/// <value><c>true</c> if [show audio player]; otherwise, <c>false</c>.</value>
		public bool ShowAudioPlayer
		{
			get
			{
				return this.m_showAudioPlayer;
			}
			set
			{
				this.m_showAudioPlayer = value;
				RaisePropertyChanged("ShowAudioPlayer");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the segment navigator during playback
		/// </summary>
		/// <value><c>true</c> if [show segment player]; otherwise, <c>false</c>.</value>
		public bool ShowSegmentNavigator
		{
			get
			{
				return m_showSegmentNavigator;
			}

			set
			{
				m_showSegmentNavigator = value;
				RaisePropertyChanged("ShowSegmentNavigator");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether sound is enabled or not.
		/// </summary>
		/// <value><c>true</c> if [enable sound]; otherwise, <c>false</c>.</value>
		public bool EnableSound
		{
			get { return m_enableSound; }
			set
			{
				m_enableSound = value;
				RaisePropertyChanged("EnableSound");
			}
		}

		/// <summary>
		/// Gets or sets the Recording Profile.
		/// </summary>
		/// <value>The Recording Profile.</value>
		public Session.IEncodingProfileSettings RecordingProfile
		{
			// There is no setter; callers change the profile through the returned object, which is
			// the same instance the constructor created.
			get { return m_recordingProfile; }
		}

		/// <summary>
		/// Gets or sets the Streaming Profile.
		/// </summary>
		/// <value>The Streaming Profile.</value>
		public Session.IEncodingProfileSettings StreamingProfile
		{
			get { return m_streamingProfile; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show capture grid].
		/// </summary>
		/// <value><c>true</c> if [show capture grid]; otherwise, <c>false</c>.</value>
		public bool ShowCaptureGrid
		{
			get { return m_showCaptureGrid; }
			set
			{
				m_showCaptureGrid = value;
				RaisePropertyChanged("ShowCaptureGrid");
			}
		}

		/// <summary>
		/// Gets or sets the current DCPRef string for the video source.
		/// </summary>
		/// <value>The current DCPRef string for the video source.</value>
		public string CurrentDCPRefString
		{
			get { return m_currentDCPRefString; }
			set
			{
				m_currentDCPRefString = value;
				RaisePropertyChanged("CurrentDCPRefString");
			}
		}

		/// <summary>
		/// Gets or sets the Live Document which is to be launched on startup in animation
		/// </summary>
		public string LiveDocumentReference
		{
			get { return m_liveDocumentReference; }
			set
			{
				m_liveDocumentReference = value;
				// The notification uses the key constant "LiveDocumentReference", which matches
				// the property name; renaming either one breaks bindings on this property.
				RaisePropertyChanged(LIVEDOCUMENTREFERENCE_KEY);
			}
		}

		/// <summary>
		/// Gets or sets the Id of the collection to which downloads should be made.
		/// </summary>
		/// <value>The default download collection.</value>
		public long DefaultDownloadToCollection
		{
			get { return m_defaultDownloadToCollection; }
			set
			{
				// The field starts at -1, and that value stays until something assigns a
				// collection id.
				m_defaultDownloadToCollection = value;
				RaisePropertyChanged("DefaultDownloadToCollection");
			}
		}

		/// <summary>
		/// Gets or sets the id of the channel to which downloads are made but should be branded.
		/// </summary>
		/// <value>The default downlaod to channel which must be brandede.</value>
		public long DefaultBrandedChannel
		{
			get { return m_defaultBrandedChannel; }
			set
			{
				// Starts at -1 like DefaultDownloadToCollection; any value is accepted without
				// range checks.
				m_defaultBrandedChannel = value;
				RaisePropertyChanged("DefaultBrandedChannel");
			}
		}

		/// <summary>
		/// Gets or sets the max delay allowed before clearing of preview video buffers.
		/// </summary>
		/// <value>The max preview delay.</value>
		public int MaxLivePreviewDelay
		{
			get { return m_livePreviewMaxDelay; }
			set
			{
				// Starts at 40; no range check is applied, so zero or negative values are stored
				// as given.
				m_livePreviewMaxDelay = value;
				RaisePropertyChanged("MaxLivePreviewDelay");
			}
		}

		#endregion

		/// <summary>
		/// Sets the DCPRefString to its default value. 
		/// </summary>
		public void SetDefaultDCPRefString()
		{
			// Assigning through the property instead of the field makes bindings see the change to
			// "undefined".
			this.CurrentDCPRefString = DEFAULT_DCPREF_STRING;
		}

		/// <summary>
		/// Determines whether the current DCPRef string is the default on.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if the current DCPRef string is default; otherwise, <c>false</c>.
		/// </value>
		public bool IsDefaultDCPRefString
		{
			// Ordinal comparison; a null CurrentDCPRefString, which is its state before anything
			// is assigned, counts as not default.
			get { return string.Equals(this.CurrentDCPRefString, DEFAULT_DCPREF_STRING); }
		}
	}
}
