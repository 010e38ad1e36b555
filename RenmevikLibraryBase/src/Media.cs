/*
 * Holds one media file's identifiers, local and remote paths, keywords and video properties, and
 * writes and reads them as a Media element. FromXml builds the object through the element factory,
 * so the caller's factory decides the concrete type, and it reads each child by name. A missing
 * VideoProperties child comes back as null. Accept hands only the media itself to the visitor.
 */
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One media file of a document: the recorded video, its progressive-download preview and
    /// thumbnail (paths relative to the document's media root, or absolute), and its properties.
    /// </summary>
    public class Media : IMedia
    {
        #region Properties
        public long Id { get; set; }
        public string OriginalFilename { get; set; }
        public KeywordList Keywords { get; set; }
        public string Thumbnail { get; set; }
        public string ThumbnailRemote { get; set; }
        public string PreviewPDURL { get; set; }
        public string PreviewPDURLRemote { get; set; }
        public string LocalURL { get; set; }
        public string LocalURLRemote { get; set; }
        public MediaProperties VideoProperties { get; set; }

        /// <summary>
        /// True when the server holds the video (its local or preview copy).
        /// </summary>
        public bool HasRemoteMedia
        {
            // Only the two Remote video paths count, so a remote thumbnail alone does not make
            // this true. An empty string counts as absent.
            get { return !string.IsNullOrEmpty(LocalURLRemote) || !string.IsNullOrEmpty(PreviewPDURLRemote); }
        }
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
            DocumentXml.Write(writer, "ThumbnailRemote", ThumbnailRemote);
            DocumentXml.Write(writer, "PreviewPDURLRemote", PreviewPDURLRemote);
            DocumentXml.Write(writer, "LocalURLRemote", LocalURLRemote);
            // Keywords and VideoProperties are optional and written only when set, while the other
            // fields are always passed to DocumentXml.Write.
            if (Keywords != null)
                Keywords.WriteXml(writer, "Keywords");
            if (VideoProperties != null)
                VideoProperties.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal static Media FromXml(XElement element, IElementFactory factory)
        {
            // The factory creates the instance, so a subclass supplied by the caller receives the
            // values.
            Media media = factory.CreateMedia();
            // 0 is passed as the default for a missing Id.
            media.Id = DocumentXml.Long(element, "Id", 0);
            media.OriginalFilename = DocumentXml.String(element, "OriginalFilename");
            media.Thumbnail = DocumentXml.String(element, "Thumbnail");
            media.PreviewPDURL = DocumentXml.String(element, "PreviewPDURL");
            media.LocalURL = DocumentXml.String(element, "LocalURL");
            media.ThumbnailRemote = DocumentXml.String(element, "ThumbnailRemote");
            media.PreviewPDURLRemote = DocumentXml.String(element, "PreviewPDURLRemote");
            media.LocalURLRemote = DocumentXml.String(element, "LocalURLRemote");
            // element.Element returns null when the child is missing. MediaProperties.FromXml then
            // returns null, matching a media written without VideoProperties.
            media.Keywords = KeywordList.FromXml(element.Element("Keywords"));
            media.VideoProperties = MediaProperties.FromXml(element.Element("VideoProperties"));
            return media;
        }
        #endregion
    }
}
