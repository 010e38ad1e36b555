/*
 * Holds one recorded audio comment: an id, a name, and a local and a remote audio URL. It writes
 * them as attributes of an AudioComment element and reads them back through DocumentXml.
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A spoken comment recorded on a segment; AudioURL may be relative to the media root.
    /// </summary>
    public class AudioComment : IAudioComment
    {
        public int ReferenceId { get; set; }
        public string NameOrDescription { get; set; }
        public Uri AudioURL { get; set; }
        public Uri AudioURLRemote { get; set; }

        /// <summary>
        /// Visits only the comment itself, since it has no child elements.
        /// </summary>
        public void Accept(ILocalVisitor visitor)
        {
            visitor.VisitAudioComment(this);
        }

        /// <summary>
        /// Null names and URLs are left out of the element, and FromXml reads a missing attribute
        /// back as null.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("AudioComment");
            DocumentXml.Write(writer, "ReferenceId", ReferenceId);
            DocumentXml.Write(writer, "NameOrDescription", NameOrDescription);
            DocumentXml.Write(writer, "AudioURL", AudioURL);
            DocumentXml.Write(writer, "AudioURLRemote", AudioURLRemote);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The object comes from the factory, so the caller decides its concrete type. A missing
        /// ReferenceId reads as 0, and a relative URL stays relative.
        /// </summary>
        internal static AudioComment FromXml(XElement element, IElementFactory factory)
        {
            AudioComment comment = factory.CreateAudioComment();
            comment.ReferenceId = DocumentXml.Int(element, "ReferenceId", 0);
            comment.NameOrDescription = DocumentXml.String(element, "NameOrDescription");
            comment.AudioURL = DocumentXml.Uri(element, "AudioURL");
            comment.AudioURLRemote = DocumentXml.Uri(element, "AudioURLRemote");
            return comment;
        }
    }
}
