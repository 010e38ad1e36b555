/*
 * Holds the live-replay configuration: live document settings, live collaboration settings and an
 * event button preset, exposed through ILiveReplayConfiguration and serialized through the
 * Serialized properties. Both constructors build the two sub-settings and apply the default event
 * button. The factory constructor also passes the capture component factory to the document
 * settings and calls ReadSettings. DeepCopyFrom copies another configuration into the existing
 * sub-objects, and SerializedEventButton converts the event button to and from an XML string.
 */
using System;
using Renmevik.ViewModel;
using Renmevik.Model.Presenter;
using Renmevik.Common;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCaptureBase
{
	[Serializable]
	public class LiveReplaySettings : BindableObject, IVersionableSettings, ILiveReplayConfiguration
	{
		public LiveReplaySettings ()
		{
			m_liveDocumentSettings = new LiveDocumentSettings();
			m_liveCollaborationSettings = new LiveCollaborationSettings();

			// The defaults are applied after the sub-settings exist, so every instance starts with
			// the event button preset.
			SetDefaults();
		}
		
		public		LiveReplaySettings(ICaptureComponentFactory captureComponentFactory)
		{
			m_liveDocumentSettings = new LiveDocumentSettings(captureComponentFactory);
			m_liveCollaborationSettings = new LiveCollaborationSettings();

			SetDefaults();
			ReadSettings();
		}
		
		/// <summary>
		/// Lets an instance built with the parameterless constructor give its document settings a
		/// factory afterwards.
		/// </summary>
		public void 												SetCaptureComponentFactory(ICaptureComponentFactory captureComponentFactory)
		{
			m_liveDocumentSettings.SetCaptureComponentFactory(captureComponentFactory);
		}
		
		private ICaptureComponentFactory	m_captureComponentFactory;
		private LiveCollaborationSettings	m_liveCollaborationSettings;
		private LiveDocumentSettings		m_liveDocumentSettings;
		
		public ILiveDocumentConfiguration			LiveDocumentConfiguration
		{
			get
			{
				return m_liveDocumentSettings;
			}
		}
		
		public ILiveCollaborationConfiguration		LiveCollaborationConfiguration
		{
			get
			{
				return m_liveCollaborationSettings;
			}
		}
		
		EventButton m_eventButton = new EventButton();
		[XmlIgnore]
		public EventButton EventButton
		{
			get { return m_eventButton; }
			set
			{
				m_eventButton = value;
				SaveEventButtonSettings();
				RaisePropertyChanged("EventButton");
			}
		}
		
		public void DeepCopyFrom(ILiveReplayConfiguration configuration)
		{
			// Copies into the existing sub-objects instead of replacing them, so references
			// already returned by LiveDocumentConfiguration and LiveCollaborationConfiguration
			// still point at the updated settings.
			m_liveDocumentSettings.DeepCopyFrom(configuration.LiveDocumentConfiguration);
			m_liveCollaborationSettings.DeepCopyFrom(configuration.LiveCollaborationConfiguration);
			
			// A null source button clears this one. Otherwise a new EventButton receives the copy,
			// so the two configurations do not share one button instance. Both branches go through
			// the setter and raise EventButton.
			if (configuration.EventButton == null)
			{
				EventButton = null;
			}
			else
			{
				var eventButton = new EventButton();
				configuration.EventButton.DeepCopyTo(eventButton);
				EventButton = eventButton;
			}
		}

		private void OnEventButtonPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SaveEventButtonSettings();
		}
		
		protected void SetDefaults()
		{
			// Default preset: 5 seconds of preroll, 5 seconds of duration, the label myEvent and a
			// white tag.
			var eventButton = new EventButton
								{
									Preroll = new TimeSpan(0,0,5),
									Duration = new TimeSpan(0,0,5),
									Label = "myEvent",
									Color = ColorTag.White
								};

			// Assigned to the field directly, so applying the defaults raises no PropertyChanged.
			m_eventButton = eventButton;
		}

		protected void SaveEventButtonSettings()
		{
		}

		protected void ReadSettings()
		{
		}

		
		public LiveCollaborationSettings	SerializedLiveCollaborationSettings
		{
			get { return m_liveCollaborationSettings; }
			set { m_liveCollaborationSettings = value; }
		}
		
		public LiveDocumentSettings	SerializedLiveDocumentSettings
		{
			get { return m_liveDocumentSettings; }
			set { m_liveDocumentSettings = value; }
		}
		
		public string	SerializedEventButton
		{
			get
			{
				var str = string.Empty;
				using (var writer = new StringWriter())
				{
					using (var xmlWriter = XmlWriter.Create(writer))
					{
						// Writes the current button through an XmlWriter over a StringWriter. The
						// flush comes before ToString so the text is complete while the writer is
						// still open.
						m_eventButton.Save(xmlWriter);
						xmlWriter.Flush();
						str = writer.ToString();
					}
				}
				return str;
			}
			set
			{
				try
				{
					// Loads into the existing button instead of replacing it. Null or empty input
					// leaves the button unchanged.
					if (string.IsNullOrEmpty(value) == false)
					{
						using (var reader = new StringReader(value))
						{
							using (var xmlReader = XmlReader.Create(reader))
							{
								m_eventButton.Load(xmlReader);
							}
						}
					}
				}
				catch (System.Exception)
				{
				}
			}
		}
		
		
		private string m_version = "1.0";
		private const string LATEST_VERSION = "1.0";
		public string	Version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		public void		Validate()
		{
			// Sets Version to LATEST_VERSION. Constructing these Version objects throws if the
			// stored string cannot be parsed as a version.
			var currentVersion = new Version(Version);
			var latestVersion = new Version(LATEST_VERSION);

			Version = LATEST_VERSION;
		}
		

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}
}
