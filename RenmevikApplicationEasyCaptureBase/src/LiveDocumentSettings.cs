using System;
using System.Xml.Serialization;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// Live capture settings: the capture device and whether the session is recorded. The device
	/// is not serialized; RecordSession is. Given the capture component factory, the device is
	/// the IP source chosen in the settings (the IP capture device enumerator's default camera).
	/// </summary>
	[Serializable]
	public class LiveDocumentSettings : BindableObject, ILiveDocumentConfiguration
	{
		#region Lifecycle

		public LiveDocumentSettings()
		{
		}

		public LiveDocumentSettings(ICaptureComponentFactory captureComponentFactory)
		{
			m_captureComponentFactory = captureComponentFactory;
		}

		#endregion

		private ICaptureComponentFactory	m_captureComponentFactory;
		private IVideoAudioCaptureDevice	m_device;
		private bool						m_recordSession;

		public event EventHandler ConfigurationChanged;

		#region Properties

		[XmlIgnore]
		public IVideoAudioCaptureDevice Device
		{
			get
			{
				if (m_captureComponentFactory != null)
					return new CaptureDeviceEnumeratorHelper(m_captureComponentFactory, true).DefaultVideoAudioCaptureDevice;
				return m_device;
			}
			set
			{
				if (m_device == value) return;
				m_device = value;
				RaisePropertyChanged("Device");
				RaiseConfigurationChanged();
			}
		}

		public bool RecordSession
		{
			get { return m_recordSession; }
			set
			{
				if (m_recordSession == value) return;
				m_recordSession = value;
				RaisePropertyChanged("RecordSession");
				RaiseConfigurationChanged();
			}
		}

		#endregion

		#region Operations

		public void SetCaptureComponentFactory(ICaptureComponentFactory captureComponentFactory)
		{
			m_captureComponentFactory = captureComponentFactory;
		}

		public void DeepCopyFrom(ILiveDocumentConfiguration configuration)
		{
			Device = configuration.Device;
			RecordSession = configuration.RecordSession;
		}

		private void RaiseConfigurationChanged()
		{
			var handler = ConfigurationChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion
	}
}
