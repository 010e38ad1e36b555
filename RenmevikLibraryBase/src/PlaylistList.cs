using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The smart playlists offered with a content; saved as one Pll element.
    /// </summary>
    public class PlaylistList : List<SmartPlayList>
    {
        private const string ROOT_ELEMENT = "Pll";

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ROOT_ELEMENT);
            foreach (SmartPlayList playlist in this)
                playlist.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Replaces the list by the Pll element the reader is on; throws XmlException on another
        /// element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            XElement root = DocumentXml.LoadRoot(reader, ROOT_ELEMENT);
            this.Clear();
            this.AddRange(root.Elements("Spl").Select(SmartPlayList.FromXml));
        }
    }
}
