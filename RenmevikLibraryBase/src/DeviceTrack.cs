using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One device track (camera or other source) of a scene; its label is the sync tag shown for it.
    /// </summary>
    public class DeviceTrack
    {
        public string Label { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DeviceTrack");
            DocumentXml.Write(writer, "Label", Label);
            writer.WriteEndElement();
        }

        internal static DeviceTrack FromXml(XElement element)
        {
            return new DeviceTrack { Label = DocumentXml.String(element, "Label") };
        }
    }
}
