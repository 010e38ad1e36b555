using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One media file of a document: the recorded video, its progressive-download preview and
    /// thumbnail (paths relative to the document's media root, or absolute), and its properties.
    /// </summary>
    public class Media
    {
        #region Properties
        public long Id { get; set; }
        public string OriginalFilename { get; set; }
        public KeywordList Keywords { get; set; }
        public string Thumbnail { get; set; }
        public string PreviewPDURL { get; set; }
        public string LocalURL { get; set; }
        public MediaProperties VideoProperties { get; set; }
        #endregion

        #region Methods
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitMedia(this);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Media");
            DocumentXml.Write(writer, "Id", Id);
            DocumentXml.Write(writer, "OriginalFilename", OriginalFilename);
            DocumentXml.Write(writer, "Thumbnail", Thumbnail);
            DocumentXml.Write(writer, "PreviewPDURL", PreviewPDURL);
            DocumentXml.Write(writer, "LocalURL", LocalURL);
            if (Keywords != null)
                Keywords.WriteXml(writer, "Keywords");
            if (VideoProperties != null)
                VideoProperties.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal static Media FromXml(XElement element, IDocumentDeserializerFactory factory)
        {
            Media media = factory.CreateMedia();
            media.Id = DocumentXml.Long(element, "Id", 0);
            media.OriginalFilename = DocumentXml.String(element, "OriginalFilename");
            media.Thumbnail = DocumentXml.String(element, "Thumbnail");
            media.PreviewPDURL = DocumentXml.String(element, "PreviewPDURL");
            media.LocalURL = DocumentXml.String(element, "LocalURL");
            media.Keywords = KeywordList.FromXml(element.Element("Keywords"));
            media.VideoProperties = MediaProperties.FromXml(element.Element("VideoProperties"));
            return media;
        }
        #endregion
    }
}
