using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A drawing laid over a segment or a device track: its rendered image (ImageUri, may be
    /// relative to the media root) and the drawing document it was made from.
    /// </summary>
    public class Drawing : IDrawing
    {
        public Uri ImageUri { get; set; }
        public Uri ImageUriRemote { get; set; }

        /// <summary>
        /// The live drawing document of the editor; saved with the document when it is an
        /// IXmlSerializable (the element factory's drawings hold one to read it back into).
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
            IXmlSerializable drawingDocument = DrawingDocument as IXmlSerializable;
            if (drawingDocument != null)
            {
                writer.WriteStartElement("DrawingDocument");
                drawingDocument.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        internal static Drawing FromXml(XElement element, IElementFactory factory)
        {
            if (element == null)
                return null;
            Drawing drawing = factory.CreateDrawing();
            drawing.ImageUri = DocumentXml.Uri(element, "ImageUri");
            drawing.ImageUriRemote = DocumentXml.Uri(element, "ImageUriRemote");
            XElement drawingDocumentElement = element.Element("DrawingDocument");
            IXmlSerializable drawingDocument = drawing.DrawingDocument as IXmlSerializable;
            if (drawingDocumentElement != null && drawingDocument != null)
            {
                // Read from its text, without the indentation the document's XML may have kept.
                using (XmlReader reader = XmlReader.Create(new StringReader(drawingDocumentElement.ToString()), new XmlReaderSettings { IgnoreWhitespace = true }))
                {
                    reader.MoveToContent();
                    drawingDocument.ReadXml(reader);
                }
            }
            return drawing;
        }
    }
}
