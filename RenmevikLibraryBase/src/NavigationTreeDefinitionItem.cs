using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One level of a navigation tree: the keyword whose sub-keywords group the content at that
    /// level, where it is searched (matches or segments) and what the search returns.
    /// </summary>
    public class NavigationTreeDefinitionItem
    {
        public enum SearchResultTypeEnum
        {
            Association = 0,
            Media = 1
        }

        public Keyword Level { get; set; }
        public IFilter.FilterSourceFlags SearchSource { get; set; }
        public SearchResultTypeEnum SearchResultType { get; set; }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Level");
            DocumentXml.Write(writer, "Source", SearchSource.ToString());
            DocumentXml.Write(writer, "ResultType", SearchResultType.ToString());
            if (Level != null)
                Level.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal static NavigationTreeDefinitionItem FromXml(XElement element)
        {
            XElement level = element.Element("Kw");
            return new NavigationTreeDefinitionItem
            {
                SearchSource = DocumentXml.Enum(element, "Source", IFilter.FilterSourceFlags.Match),
                SearchResultType = DocumentXml.Enum(element, "ResultType", SearchResultTypeEnum.Association),
                Level = level == null ? null : Keyword.FromXml(level),
            };
        }
    }
}
