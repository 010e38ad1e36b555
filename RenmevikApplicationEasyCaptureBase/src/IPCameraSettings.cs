/*
 * Stores the IP camera list as a single XML string inside a versioned settings object.
 * SaveIPCameraSettings has the enumerator write its cameras into an in-memory XML string, wraps
 * that string in a fresh IPCameraSettings and hands it to XmlVersionableSettingsPersister.
 * LoadIPCameraSettings reverses this: it loads the settings and lets the enumerator rebuild itself
 * from the stored string when that string is non-empty.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using SysDebug = System.Diagnostics.Debug;
using Renmevik.ViewModel;
using Renmevik.Common;
using System.Runtime.Serialization;
using System.Xml;
using Renmevik.Component.Media;
using Android.Content;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// IP Camera Settings Object
	/// </summary>
	[Serializable]
	public class IPCameraSettings : BindableObject, IVersionableSettings
	{
		#region Lifecycle

		/// <summary>
		/// Default constructor
		/// </summary>
		public IPCameraSettings ()
		{
		}
		
		#endregion

		/// <summary>
		/// Holds the enumerator's XML output as text. Null or empty means there is nothing to
		/// restore.
		/// </summary>
		private string	m_serializedIPCameras;

		#region Properties
		
		public string SerializedIPCameras
		{
			get { return m_serializedIPCameras; }
			set
			{
				if (m_serializedIPCameras == value) return;
				m_serializedIPCameras = value;
				RaisePropertyChanged("SerializedIPCameras");
			}
		}
		
		#endregion
		
		/// <summary>
		/// Settings version (Do not change the current value unless your are upgrading the settings version)
		/// </summary>
		private string m_version = "1.0";
		private const string LATEST_VERSION = "1.0";
		public string Version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		public void Validate()
		{
			// Sets Version to LATEST_VERSION. Building these Version objects throws if the stored
			// string cannot be parsed as a version such as 1.0.
			var currentVersion = new Version(Version);
			var latestVersion = new Version(LATEST_VERSION);

			Version = LATEST_VERSION;
		}
		

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
		
		public static Context	ActivityContext {
			get; set;
		}
		
		public static void	LoadIPCameraSettings(IIPCaptureDeviceEnumerator ipCameraEnumerator)
		{
			XmlVersionableSettingsPersister settingsPersister = new XmlVersionableSettingsPersister();
			IPCameraSettings	appSettings = (IPCameraSettings)settingsPersister.LoadSettings(typeof(IPCameraSettings));
			
			// With an empty stored string the enumerator is left untouched, so having no saved
			// cameras is not an error.
			if (string.IsNullOrEmpty(appSettings.SerializedIPCameras) == false)
			{
				using(XmlReader reader = XmlReader.Create(new StringReader(appSettings.SerializedIPCameras)))
				{
					ipCameraEnumerator.InitFromPersistency(reader);
				}
			}
		}
		
		public static void	SaveIPCameraSettings(IIPCaptureDeviceEnumerator ipCameraEnumerator)
		{
			StringBuilder		strBuilder = new StringBuilder();
			XmlWriterSettings	xmlSettings = new XmlWriterSettings();
			
			// No XML declaration is written, so the stored text holds only the elements the
			// enumerator writes.
			xmlSettings.OmitXmlDeclaration = true;
			xmlSettings.Encoding = Encoding.UTF8;
				
			// Disposing the writer at the end of the using block flushes all output into
			// strBuilder before ToString is read below.
			using (XmlWriter writer = XmlWriter.Create(strBuilder, xmlSettings))
			{
				ipCameraEnumerator.PersistTo(writer);
			}
			
			// A new instance starts with the default version string, so each save records the
			// current settings version.
			IPCameraSettings		appSettings = new IPCameraSettings();
			
			appSettings.SerializedIPCameras = strBuilder.ToString();
			
			XmlVersionableSettingsPersister settingsPersister = new XmlVersionableSettingsPersister();
			
			settingsPersister.SaveSettings(appSettings);
		}
	}
}
