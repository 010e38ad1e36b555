using System;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A drawing laid over a segment or a device track: its rendered image (ImageUri, may be
    /// relative to the media root) and, while edited, the drawing document it was made from.
    /// </summary>
    public class Drawing : IDrawing
    {
        public Uri ImageUri { get; set; }
        public Uri ImageUriRemote { get; set; }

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
            DocumentXml.Write(writer, "ImageUriRemote", ImageUriRemote);
            writer.WriteEndElement();
        }

        internal static Drawing FromXml(XElement element, IElementFactory factory)
        {
            if (element == null)
                return null;
            Drawing drawing = factory.CreateDrawing();
            drawing.ImageUri = DocumentXml.Uri(element, "ImageUri");
            drawing.ImageUriRemote = DocumentXml.Uri(element, "ImageUriRemote");
            return drawing;
        }
    }
}
