/*
 * Reads range values for each sensor from the device configuration XML and answers range lookups.
 * GetSensorRange starts the base class's one-time parse, which calls LoadXmlConfiguration inside
 * each DeviceConfiguration element. That method finds the SensorsConfiguration children, and
 * LoadSensorConfiguration copies the Range attribute of the Acceleration, Gyroscope, Magnetometer
 * and ECG elements into m_sensorRanges.
 */
using System.Collections.Generic;
using System.Xml;

namespace Renmevik.Component.MediaCore
{
	public class MovesSenseDataSourceDeviceConfiguration : DataSourceDeviceConfiguration, Component.Media.IDataSourceDeviceConfiguration
	{
		#region Public enums
		public enum Sensor
		{
			Acceleration,
			Gyroscope,
			Magnetometer,
			ECG
		}
		#endregion

		#region Construction 
		public MovesSenseDataSourceDeviceConfiguration(string xmlDeviceConfiguration) : base(xmlDeviceConfiguration)
		{ 
		}
		#endregion

		#region Public properties and methods
		public int GetSensorRange(Sensor sensor)
		{
			LoadConfigurationIfRequired();
			// A sensor with no usable range returns 0, for example when its element is absent or
			// its Range is missing or not an integer.
			if (!m_sensorRanges.ContainsKey(sensor))
				return 0;
			return m_sensorRanges[sensor];
		}
		#endregion

		#region Protected properties and methods

		protected override void LoadXmlConfiguration(XmlReader reader)
		{
			while (reader.IsStartElement())
			{
				if (reader.Name == SENSOR_CONFIGURATION_ELEMENT_NAME)
				{
					// IsEmptyElement has to be read before ReadStartElement moves past the tag. An
					// empty SensorsConfiguration has no end tag, so ReadEndElement is called only
					// for a non-empty one.
					bool isEmptyElement = reader.IsEmptyElement;
					reader.ReadStartElement();
					if (!isEmptyElement)
					{
						LoadSensorConfiguration(reader);
						reader.ReadEndElement();
					}
				}
				else
				{
					reader.Skip();
				}
			}
		}

		protected void LoadSensorConfiguration(XmlReader reader)
		{
			while (reader.IsStartElement())
			{
				// Element names are matched to the enum names with exact case, so an element named
				// "acceleration" falls to the final Skip.
				if (reader.Name == Sensor.Acceleration.ToString())
				{
					var strAttributeValue = reader.GetAttribute(RANGE_ATTRIBUTE_NAME);
					int rangeVal;
					// The first valid value wins. With Range="16" followed by Range="8", the 16 is
					// kept. A value such as "abc" is ignored, and a later valid element can still
					// set the range.
					if (!string.IsNullOrEmpty(strAttributeValue) && (int.TryParse(strAttributeValue, out rangeVal)) && (!m_sensorRanges.ContainsKey(Sensor.Acceleration)))
					{
						m_sensorRanges.Add(Sensor.Acceleration, rangeVal);
					}
					// Skip moves past the whole element, including its children, to the next
					// sibling, so the loop goes on.
					reader.Skip();
				}
				else if (reader.Name == Sensor.Gyroscope.ToString())
				{
					var strAttributeValue = reader.GetAttribute(RANGE_ATTRIBUTE_NAME);
					int rangeVal;
					if (!string.IsNullOrEmpty(strAttributeValue) && (int.TryParse(strAttributeValue, out rangeVal)) && (!m_sensorRanges.ContainsKey(Sensor.Gyroscope)))
					{
						m_sensorRanges.Add(Sensor.Gyroscope, rangeVal);
					}
					reader.Skip();
				}
				else if (reader.Name == Sensor.Magnetometer.ToString())
				{
					var strAttributeValue = reader.GetAttribute(RANGE_ATTRIBUTE_NAME);
					int rangeVal;
					if (!string.IsNullOrEmpty(strAttributeValue) && (int.TryParse(strAttributeValue, out rangeVal)) && (!m_sensorRanges.ContainsKey(Sensor.Magnetometer)))
					{
						m_sensorRanges.Add(Sensor.Magnetometer, rangeVal);
					}
					reader.Skip();
				}
				else if (reader.Name == Sensor.ECG.ToString())
				{
					var strAttributeValue = reader.GetAttribute(RANGE_ATTRIBUTE_NAME);
					int rangeVal;
					if (!string.IsNullOrEmpty(strAttributeValue) && (int.TryParse(strAttributeValue, out rangeVal)) && (!m_sensorRanges.ContainsKey(Sensor.ECG)))
					{
						m_sensorRanges.Add(Sensor.ECG, rangeVal);
					}
					reader.Skip();
				}
				else
				{
					reader.Skip();
				}
			}
		}
		#endregion

		const string SENSOR_CONFIGURATION_ELEMENT_NAME = "SensorsConfiguration";
		const string RANGE_ATTRIBUTE_NAME = "Range";

		Dictionary<Sensor, int> m_sensorRanges = new Dictionary<Sensor, int>();
	}
}
