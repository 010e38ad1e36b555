using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Renmevik.Model.Drawing;

namespace Renmevik.Model.LibraryExtension
{
    /// <summary>
    /// What a library Drawing holds as its live drawing document (Library.Base.Drawing
    /// .DrawingDocument): the drawing model document (Renmevik.Model.Drawing) being shown and
    /// edited over a view of a scene or a segment, saved with the library document in the XML
    /// form of Model.Drawing's XMLSerializer and read back by its XMLDeserializer.
    /// </summary>
    public class DrawingDocumentWrapper : IXmlSerializable
    {
        public Renmevik.Model.Drawing.IDocument DrawingDocument { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }
            reader.ReadStartElement();
            Document document = new Document();
            new XMLDeserializer(reader).Read(document);
            DrawingDocument = document;
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            if (DrawingDocument != null)
            {
                new XMLSerializer(writer, false, false).Write(DrawingDocument);
            }
        }
    }
}
