using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Graphic data shown over a scene's video (for example a score board), kept as the text
    /// that describes it; it has no media file of its own.
    /// </summary>
    public class GraphicDataOverlay
    {
        public string Data { get; set; }

        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitGraphicDataOverlay(this);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("GraphicDataOverlay");
            DocumentXml.WriteElement(writer, "Data", Data);
            writer.WriteEndElement();
        }

        internal static GraphicDataOverlay FromXml(XElement element, IElementFactory factory)
        {
            GraphicDataOverlay overlay = factory.CreateGraphicDataOverlay();
            overlay.Data = DocumentXml.ElementString(element, "Data");
            return overlay;
        }
    }
}
