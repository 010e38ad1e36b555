using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Where the user is while browsing by keywords: the path of chosen groups and the header of
    /// the level shown now.
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext()
        {
            NavigationPath = new NavigationPath();
            NavigationHeader = new NavigationHeader();
        }

        public NavigationPath NavigationPath { get; private set; }
        public NavigationHeader NavigationHeader { get; private set; }

        /// <summary>
        /// True once a group has been chosen or a level is shown.
        /// </summary>
        public bool HasNavigation
        {
            get { return NavigationPath.Count > 0 || NavigationHeader.NavigationSource != NavigationHeader.NavigationSourceEnum.Undefined; }
        }

        public void DeepCopyTo(NavigationContext target)
        {
            target.NavigationPath = NavigationPath.DeepClone();
            NavigationHeader.DeepCopyTo(target.NavigationHeader);
        }

        public override bool Equals(object obj)
        {
            NavigationContext other = obj as NavigationContext;
            return other != null && other.NavigationPath.Equals(NavigationPath) && other.NavigationHeader.Equals(NavigationHeader);
        }

        public override int GetHashCode()
        {
            return NavigationPath.GetHashCode() ^ NavigationHeader.GetHashCode();
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write(NavigationPath.Count);
            foreach (NavigationPathItem item in NavigationPath)
                item.SerializeBinaryTo(writer);
            NavigationHeader.SerializeBinaryTo(writer);
        }

        internal void DeserializeBinaryFrom(BinaryReader reader)
        {
            NavigationPath.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
                NavigationPath.Add(NavigationPathItem.DeserializeBinaryFrom(reader));
            NavigationHeader.DeserializeBinaryFrom(reader);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Navigation");
            foreach (NavigationPathItem item in NavigationPath)
                item.WriteXml(writer);
            NavigationHeader.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal void ReadXml(XElement element)
        {
            NavigationPath.Clear();
            NavigationPath.AddRange(element.Elements("Step").Select(NavigationPathItem.FromXml));
            XElement header = element.Element("Header");
            NavigationHeader = new NavigationHeader();
            if (header != null)
                NavigationHeader.ReadXml(header);
        }
    }
}
