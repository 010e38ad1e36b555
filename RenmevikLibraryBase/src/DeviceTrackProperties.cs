/*
 * A list of device track properties that keeps at most one entry per track index as long as
 * entries are added through FindOrCreateItem. It visits and writes each entry in list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The device track properties of a scene or segment, at most one per track index.
    /// </summary>
    public class DeviceTrackProperties : List<DeviceTrackProperty>
    {
        /// <summary>
        /// The property of the given track, or null.
        /// </summary>
        public DeviceTrackProperty FindTrackIndex(int deviceTrackIndex)
        {
            // A linear search that returns the first match, so duplicates added with Add are never
            // found.
            return this.FirstOrDefault(p => p.DeviceTrackIndex == deviceTrackIndex);
        }

        /// <summary>
        /// Returns the existing entry for the index, or adds a new one; repeated calls with the
        /// same index return the same object.
        /// </summary>
        public DeviceTrackProperty FindOrCreateItem(int deviceTrackIndex)
        {
            DeviceTrackProperty property = FindTrackIndex(deviceTrackIndex);
            if (property == null)
            {
                property = new DeviceTrackProperty { DeviceTrackIndex = deviceTrackIndex };
                this.Add(property);
            }
            return property;
        }

        internal void Accept(ILocalVisitor visitor)
        {
            // Iterates over a snapshot, so a visitor that adds or removes entries does not break
            // the enumeration.
            foreach (DeviceTrackProperty property in this.ToList())
                property.Accept(visitor);
        }

        internal void WriteXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            foreach (DeviceTrackProperty property in this)
                property.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A missing element gives null rather than an empty list, and each DeviceTrackProperty
        /// child is read through the factory.
        /// </summary>
        internal static DeviceTrackProperties FromXml(XElement element, IElementFactory factory)
        {
            if (element == null)
                return null;
            DeviceTrackProperties properties = new DeviceTrackProperties();
            properties.AddRange(element.Elements("DeviceTrackProperty").Select(e => DeviceTrackProperty.FromXml(e, factory)));
            return properties;
        }
    }
}
