/*
 * Holds one tagged segment: its timing, texts, colour, keywords and thumbnails, plus an optional
 * drawing, audio comments, secondary track properties and author signature. Accept walks the
 * segment and then each optional part, so one visitor reaches all of them. WriteXml stores the
 * scene as an index the caller passes in, and FromXml resolves that index against the scene list
 * it is given, so both sides must use the same scene order. Optional parts are written only when
 * set and read back through their own FromXml methods, with the element factory choosing the
 * concrete types.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A tagged part of a scene, from CueIn to CueOut (reference time units), with its name,
    /// comment, colour, keywords, thumbnail, drawing and audio comments.
    /// </summary>
    public class Segment : ISegment
    {
        #region Properties
        public long Id { get; set; }
        public int ReferenceId { get; set; }
        public string Name { get; set; }
        public string CommentDescription { get; set; }
        public string Color { get; set; }
        public KeywordList Keywords { get; set; }
        public string Thumbnail { get; set; }
        public string ThumbnailRemote { get; set; }
        /// <summary>
        /// When read from XML without them, CueIn and CueOut default to 0.
        /// </summary>
        public long CueIn { get; set; }
        public long CueOut { get; set; }
        public Drawing Drawing { get; set; }
        public AudioCommentList AudioComments { get; set; }
        public DeviceTrackProperties SecundaryTracksProperties { get; set; }
        public AuthorSignature Signature { get; set; }

        /// <summary>
        /// The scene this segment was tagged in (segments are kept in Document.Segments).
        /// </summary>
        public Scene Scene { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Visits this segment, then its drawing, its audio comments and its track properties.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            // The segment is visited before its parts, so the visitor sees it first.
            visitor.VisitSegment(this);
            if (Drawing != null)
                Drawing.Accept(visitor);
            if (AudioComments != null)
            {
                // ToList takes a snapshot, so the visitor can add or remove audio comments during
                // the walk without breaking the enumeration.
                foreach (AudioComment comment in AudioComments.ToList())
                    comment.Accept(visitor);
            }
            if (SecundaryTracksProperties != null)
                SecundaryTracksProperties.Accept(visitor);
        }

        internal void WriteXml(XmlWriter writer, int sceneIndex)
        {
            writer.WriteStartElement("Segment");
            // The scene is stored as its index in the caller's scene list, not as the scene
            // itself. FromXml needs the same list order to find it again.
            DocumentXml.Write(writer, "SceneIndex", sceneIndex);
            DocumentXml.Write(writer, "Id", Id);
            DocumentXml.Write(writer, "ReferenceId", ReferenceId);
            DocumentXml.Write(writer, "Name", Name);
            DocumentXml.Write(writer, "Color", Color);
            DocumentXml.Write(writer, "Thumbnail", Thumbnail);
            DocumentXml.Write(writer, "ThumbnailRemote", ThumbnailRemote);
            DocumentXml.Write(writer, "CueIn", CueIn);
            DocumentXml.Write(writer, "CueOut", CueOut);
            // CommentDescription goes through WriteElement rather than Write, and FromXml reads it
            // with ElementString, so the two must stay paired.
            DocumentXml.WriteElement(writer, "CommentDescription", CommentDescription);
            if (Keywords != null)
                Keywords.WriteXml(writer, "Keywords");
            if (Signature != null)
                Signature.WriteXml(writer);
            if (Drawing != null)
                Drawing.WriteXml(writer);
            // An empty list still writes an empty AudioComments element, and FromXml then gives an
            // empty list rather than leaving the property unset.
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

        /// <summary>
        /// Reads a segment written by WriteXml; its scene is looked up by index in scenes.
        /// </summary>
        internal static Segment FromXml(XElement element, IElementFactory factory, SceneList scenes)
        {
            // The factory makes the instance, so the caller can have a subclass filled in.
            Segment segment = factory.CreateSegment();
            // A missing index defaults to -1, and -1 or an index past the list gives a null scene.
            // For example, with three scenes, indices 0 to 2 resolve and 3 gives null.
            int sceneIndex = DocumentXml.Int(element, "SceneIndex", -1);
            segment.Scene = (sceneIndex >= 0 && sceneIndex < scenes.Count) ? scenes[sceneIndex] : null;
            segment.Id = DocumentXml.Long(element, "Id", 0);
            segment.ReferenceId = DocumentXml.Int(element, "ReferenceId", 0);
            segment.Name = DocumentXml.String(element, "Name");
            segment.Color = DocumentXml.String(element, "Color");
            segment.Thumbnail = DocumentXml.String(element, "Thumbnail");
            segment.ThumbnailRemote = DocumentXml.String(element, "ThumbnailRemote");
            segment.CueIn = DocumentXml.Long(element, "CueIn", 0);
            segment.CueOut = DocumentXml.Long(element, "CueOut", 0);
            segment.CommentDescription = DocumentXml.ElementString(element, "CommentDescription");
            segment.Keywords = KeywordList.FromXml(element.Element("Keywords"));
            segment.Signature = AuthorSignature.FromXml(element.Element("Signature"));
            segment.Drawing = Drawing.FromXml(element.Element("Drawing"), factory);
            segment.SecundaryTracksProperties = DeviceTrackProperties.FromXml(element.Element("SecundaryTracksProperties"), factory);
            // Without an AudioComments element, the property is not assigned and stays as the
            // factory created it.
            XElement comments = element.Element("AudioComments");
            if (comments != null)
            {
                segment.AudioComments = new AudioCommentList();
                segment.AudioComments.AddRange(comments.Elements("AudioComment").Select(c => AudioComment.FromXml(c, factory)));
            }
            return segment;
        }
        #endregion
    }
}
