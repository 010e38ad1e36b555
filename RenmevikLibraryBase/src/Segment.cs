using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A tagged part of a scene, from CueIn to CueOut (reference time units), with its name,
    /// comment, colour, keywords, thumbnail, drawing and audio comments.
    /// </summary>
    public class Segment
    {
        #region Properties
        public long Id { get; set; }
        public int ReferenceId { get; set; }
        public string Name { get; set; }
        public string CommentDescription { get; set; }
        public string Color { get; set; }
        public KeywordList Keywords { get; set; }
        public string Thumbnail { get; set; }
        public long CueIn { get; set; }
        public long CueOut { get; set; }
        public Drawing Drawing { get; set; }
        public AudioCommentList AudioComments { get; set; }
        public DeviceTrackProperties SecundaryTracksProperties { get; set; }
        public AuthorSignature Signature { get; set; }

        /// <summary>
        /// The scene that holds this segment; set by Scene.AddSegment and when a document is read.
        /// </summary>
        public Scene Scene { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Visits this segment, then its drawing, its audio comments and its track properties.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitSegment(this);
            if (Drawing != null)
                Drawing.Accept(visitor);
            if (AudioComments != null)
            {
                foreach (AudioComment comment in AudioComments.ToList())
                    comment.Accept(visitor);
            }
            if (SecundaryTracksProperties != null)
                SecundaryTracksProperties.Accept(visitor);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Segment");
            DocumentXml.Write(writer, "Id", Id);
            DocumentXml.Write(writer, "ReferenceId", ReferenceId);
            DocumentXml.Write(writer, "Name", Name);
            DocumentXml.Write(writer, "Color", Color);
            DocumentXml.Write(writer, "Thumbnail", Thumbnail);
            DocumentXml.Write(writer, "CueIn", CueIn);
            DocumentXml.Write(writer, "CueOut", CueOut);
            DocumentXml.WriteElement(writer, "CommentDescription", CommentDescription);
            if (Keywords != null)
                Keywords.WriteXml(writer, "Keywords");
            if (Signature != null)
                Signature.WriteXml(writer);
            if (Drawing != null)
                Drawing.WriteXml(writer);
            if (AudioComments != null)
            {
                writer.WriteStartElement("AudioComments");
                foreach (AudioComment comment in AudioComments)
                    comment.WriteXml(writer);
                writer.WriteEndElement();
            }
            if (SecundaryTracksProperties != null)
                SecundaryTracksProperties.WriteXml(writer, "SecundaryTracksProperties");
            writer.WriteEndElement();
        }

        internal static Segment FromXml(XElement element)
        {
            Segment segment = new Segment
            {
                Id = DocumentXml.Long(element, "Id", 0),
                ReferenceId = DocumentXml.Int(element, "ReferenceId", 0),
                Name = DocumentXml.String(element, "Name"),
                Color = DocumentXml.String(element, "Color"),
                Thumbnail = DocumentXml.String(element, "Thumbnail"),
                CueIn = DocumentXml.Long(element, "CueIn", 0),
                CueOut = DocumentXml.Long(element, "CueOut", 0),
                CommentDescription = DocumentXml.ElementString(element, "CommentDescription"),
                Keywords = KeywordList.FromXml(element.Element("Keywords")),
                Signature = AuthorSignature.FromXml(element.Element("Signature")),
                Drawing = Drawing.FromXml(element.Element("Drawing")),
                SecundaryTracksProperties = DeviceTrackProperties.FromXml(element.Element("SecundaryTracksProperties")),
            };
            XElement comments = element.Element("AudioComments");
            if (comments != null)
            {
                segment.AudioComments = new AudioCommentList();
                segment.AudioComments.AddRange(comments.Elements("AudioComment").Select(AudioComment.FromXml));
            }
            return segment;
        }
        #endregion
    }
}
