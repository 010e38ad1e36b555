/*
 * Holds a device configuration XML string and parses it lazily the first time
 * LoadConfigurationIfRequired is called. The parser walks the top-level elements and gives the
 * reader to the derived class's LoadXmlConfiguration(XmlReader) for each DeviceConfiguration
 * element; any other element is skipped.
 */
using System.IO;
using System.Xml;

namespace Renmevik.Component.MediaCore
{
	public abstract class DataSourceDeviceConfiguration : Component.Media.IDataSourceDeviceConfiguration
	{		
		#region Construction 
		public DataSourceDeviceConfiguration(string xmlDeviceConfiguration)
		{
			m_xmlDeviceConfiguration = xmlDeviceConfiguration;
		}

		#endregion

		#region Protected methods and properties
		protected abstract void LoadXmlConfiguration(XmlReader reader);
		protected void LoadConfigurationIfRequired()
		{
			if (m_configurationLoaded)
				return;
			LoadXmlConfiguration();
			// The flag is set only after the parse returns, so a parse that throws runs again on
			// the next call.
			m_configurationLoaded = true;
		}
		#endregion

		#region Private  methods and properties

		private protected void LoadXmlConfiguration()
		{
			using (TextReader sr = new StringReader(m_xmlDeviceConfiguration))
			{
				using (XmlReader xmlReader = XmlReader.Create(sr))
				{
					while (xmlReader.IsStartElement())
					{
						if (xmlReader.Name == DEVICE_CONFIGURATION_ELEMENT_NAME)
						{
							xmlReader.ReadStartElement();
							// The override must leave the reader on the DeviceConfiguration end
							// tag, or ReadEndElement throws.
							LoadXmlConfiguration(xmlReader);
							xmlReader.ReadEndElement();
						}
						else
						{
							xmlReader.Skip();
						}
					}
					xmlReader.Close();
				}
				sr.Close();
			}
		}

		#endregion
		#region Private members

		string m_xmlDeviceConfiguration;
		bool m_configurationLoaded = false;
		const string DEVICE_CONFIGURATION_ELEMENT_NAME = "DeviceConfiguration";
		#endregion
	}
}
