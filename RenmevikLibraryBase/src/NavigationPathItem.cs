/*
 * Pairs a navigation header with a keyword as one step of a path, owning private copies of both so
 * later changes to the caller's objects don't reach the step. Equality and hashing go by both
 * parts. The binary form writes the header then the keyword, and reads them back in the same
 * order. The XML form wraps them in a Step element with the keyword inside a Topic element, and a
 * missing Header or Topic yields an empty part.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One step of a navigation path: the header of the level and the keyword of the group
    /// chosen in it.
    /// </summary>
    public class NavigationPathItem
    {
        public NavigationPathItem(NavigationHeader navigationHeader, Keyword keywordValue)
        {
            // Copies into fresh objects, so the item never shares the header or keyword passed in,
            // and a null argument leaves an empty one. Both properties are therefore never null.
            NavigationHeader = new NavigationHeader();
            if (navigationHeader != null)
                navigationHeader.DeepCopyTo(NavigationHeader);
            KeywordValue = new Keyword();
            if (keywordValue != null)
                keywordValue.DeepCopyTo(KeywordValue);
        }

        public NavigationHeader NavigationHeader { get; private set; }
        public Keyword KeywordValue { get; private set; }

        public override bool Equals(object obj)
        {
            NavigationPathItem other = obj as NavigationPathItem;
            // The keyword part is compared with CompareTo, which gives the same answer as
            // Keyword.Equals.
            return other != null && other.NavigationHeader.Equals(NavigationHeader) && other.KeywordValue.CompareTo(KeywordValue) == 0;
        }

        public override int GetHashCode()
        {
            // Both parts always exist after the constructor, so no null check is needed.
            return NavigationHeader.GetHashCode() ^ KeywordValue.GetHashCode();
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            NavigationHeader.SerializeBinaryTo(writer);
            KeywordValue.SerializeBinaryTo(writer);
        }

        internal static NavigationPathItem DeserializeBinaryFrom(BinaryReader reader)
        {
            NavigationHeader header = new NavigationHeader();
            header.DeserializeBinaryFrom(reader);
            Keyword topic = new Keyword();
            topic.DeserializeBinaryFrom(reader);
            // The constructor copies the header and topic again, so the objects just read are not
            // kept.
            return new NavigationPathItem(header, topic);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Step");
            NavigationHeader.WriteXml(writer);
            writer.WriteStartElement("Topic");
            KeywordValue.WriteXml(writer);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        internal static NavigationPathItem FromXml(XElement element)
        {
            NavigationHeader header = new NavigationHeader();
            XElement headerElement = element.Element("Header");
            if (headerElement != null)
                header.ReadXml(headerElement);
            XElement topic = element.Element("Topic");
            // Expects the Kw element that Keyword.WriteXml writes inside Topic. If either element
            // is missing, the keyword stays empty.
            XElement keyword = topic == null ? null : topic.Element("Kw");
            return new NavigationPathItem(header, keyword == null ? null : Keyword.FromXml(keyword));
        }
    }
}
