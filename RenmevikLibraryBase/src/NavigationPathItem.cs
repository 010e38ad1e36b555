using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One step of a navigation path: the header of the level and the group chosen in it.
    /// </summary>
    public class NavigationPathItem
    {
        public NavigationPathItem(NavigationHeader navigationHeader, Keyword groupTopic)
        {
            NavigationHeader = new NavigationHeader();
            if (navigationHeader != null)
                navigationHeader.DeepCopyTo(NavigationHeader);
            GroupTopic = new Keyword();
            if (groupTopic != null)
                groupTopic.DeepCopyTo(GroupTopic);
        }

        public NavigationHeader NavigationHeader { get; private set; }
        public Keyword GroupTopic { get; private set; }

        public override bool Equals(object obj)
        {
            NavigationPathItem other = obj as NavigationPathItem;
            return other != null && other.NavigationHeader.Equals(NavigationHeader) && other.GroupTopic.CompareTo(GroupTopic) == 0;
        }

        public override int GetHashCode()
        {
            return NavigationHeader.GetHashCode() ^ GroupTopic.GetHashCode();
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            NavigationHeader.SerializeBinaryTo(writer);
            GroupTopic.SerializeBinaryTo(writer);
        }

        internal static NavigationPathItem DeserializeBinaryFrom(BinaryReader reader)
        {
            NavigationHeader header = new NavigationHeader();
            header.DeserializeBinaryFrom(reader);
            Keyword topic = new Keyword();
            topic.DeserializeBinaryFrom(reader);
            return new NavigationPathItem(header, topic);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Step");
            NavigationHeader.WriteXml(writer);
            writer.WriteStartElement("Topic");
            GroupTopic.WriteXml(writer);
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
            XElement keyword = topic == null ? null : topic.Element("Kw");
            return new NavigationPathItem(header, keyword == null ? null : Keyword.FromXml(keyword));
        }
    }
}
