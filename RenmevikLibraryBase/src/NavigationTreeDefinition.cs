/*
 * Holds a name and an ordered list of levels, written as an Ntd element with the name and then
 * each level. FromXml rebuilds the levels from the Level children in document order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A named way to browse content, level by level (see NavigationTreeDefinitionItem).
    /// </summary>
    public class NavigationTreeDefinition
    {
        public string Name { get; set; }
        public List<NavigationTreeDefinitionItem> Levels { get; set; } = new List<NavigationTreeDefinitionItem>();

        /// <summary>
        /// True when one of the levels searches in segments.
        /// </summary>
        public bool HasSearchInSegmentSource()
        {
            // Tests the Segment bit with a mask, so a level whose SearchSource has Segment set
            // together with other flags also counts. Null levels are skipped, and a null list
            // gives false.
            return Levels != null && Levels.Any(l => l != null && (l.SearchSource & IFilter.FilterSourceFlags.Segment) != 0);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Ntd");
            DocumentXml.Write(writer, "Name", Name);
            // Levels is settable and may be null, and writing then produces an element with only
            // the name.
            if (Levels != null)
            {
                foreach (NavigationTreeDefinitionItem item in Levels)
                    item.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        internal static NavigationTreeDefinition FromXml(XElement element)
        {
            return new NavigationTreeDefinition
            {
                Name = DocumentXml.String(element, "Name"),
                Levels = element.Elements("Level").Select(NavigationTreeDefinitionItem.FromXml).ToList(),
            };
        }
    }
}
