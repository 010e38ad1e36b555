using System;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A drawing laid over a segment or a device track: its rendered image (ImageUri, may be
    /// relative to the media root) and, while edited, the drawing document it was made from.
    /// </summary>
    public class Drawing
    {
        public Uri ImageUri { get; set; }

        /// <summary>
        /// The live drawing document of the editor; it is not saved with the document.
        /// </summary>
        public object DrawingDocument { get; set; }

        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitDrawing(this);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Drawing");
            DocumentXml.Write(writer, "ImageUri", ImageUri);
            writer.WriteEndElement();
        }

        internal static Drawing FromXml(XElement element, IDocumentDeserializerFactory factory)
        {
            if (element == null)
                return null;
            Drawing drawing = factory.CreateDrawing();
            drawing.ImageUri = DocumentXml.Uri(element, "ImageUri");
            return drawing;
        }
    }
}
