using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A file attached to a document: its original name and where to get it (a path relative to
    /// the media root, or a URL).
    /// </summary>
    public class FileDescriptionItem : IAttachedFile
    {
        public string OriginalName { get; set; }
        public string DownloadURL { get; set; }
        public string DownloadURLRemote { get; set; }

        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitFileDescriptionItem(this);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("File");
            DocumentXml.Write(writer, "OriginalName", OriginalName);
            DocumentXml.Write(writer, "DownloadURL", DownloadURL);
            DocumentXml.Write(writer, "DownloadURLRemote", DownloadURLRemote);
            writer.WriteEndElement();
        }

        internal static FileDescriptionItem FromXml(XElement element, IElementFactory factory)
        {
            FileDescriptionItem item = factory.CreateFileDescriptionItem();
            item.OriginalName = DocumentXml.String(element, "OriginalName");
            item.DownloadURL = DocumentXml.String(element, "DownloadURL");
            item.DownloadURLRemote = DocumentXml.String(element, "DownloadURLRemote");
            return item;
        }
    }
}
