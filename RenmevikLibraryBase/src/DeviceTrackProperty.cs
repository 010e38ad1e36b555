/*
 * Holds what a scene or segment stores for one device track: its index, its local and remote
 * thumbnail and an optional drawing. It writes them as one element with the drawing as a child
 * element, reads them back, and passes a visitor on to the drawing.
 */
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// What a scene or segment keeps for one of its device tracks (camera views): the view's
    /// thumbnail and drawing.
    /// </summary>
    public class DeviceTrackProperty : IDeviceTrackProperty
    {
        /// <summary>
        /// The key used by DeviceTrackProperties.FindTrackIndex and FindOrCreateItem.
        /// </summary>
        public int DeviceTrackIndex { get; set; }
        public string Thumbnail { get; set; }
        public string ThumbnailRemote { get; set; }
        public Drawing Drawing { get; set; }

        /// <summary>
        /// Visits this property, then its drawing.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitDeviceTrackProperty(this);
            if (Drawing != null)
                Drawing.Accept(visitor);
        }

        /// <summary>
        /// The attributes have to be written before the Drawing child element, because XmlWriter
        /// does not allow attributes after child content.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DeviceTrackProperty");
            DocumentXml.Write(writer, "DeviceTrackIndex", DeviceTrackIndex);
            DocumentXml.Write(writer, "Thumbnail", Thumbnail);
            DocumentXml.Write(writer, "ThumbnailRemote", ThumbnailRemote);
            if (Drawing != null)
                Drawing.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The object comes from the factory, and a missing index reads as 0. When there is no
        /// Drawing child, Drawing.FromXml is passed null.
        /// </summary>
        internal static DeviceTrackProperty FromXml(XElement element, IElementFactory factory)
        {
            DeviceTrackProperty property = factory.CreateDeviceTrackProperty();
            property.DeviceTrackIndex = DocumentXml.Int(element, "DeviceTrackIndex", 0);
            property.Thumbnail = DocumentXml.String(element, "Thumbnail");
            property.ThumbnailRemote = DocumentXml.String(element, "ThumbnailRemote");
            property.Drawing = Drawing.FromXml(element.Element("Drawing"), factory);
            return property;
        }
    }
}
