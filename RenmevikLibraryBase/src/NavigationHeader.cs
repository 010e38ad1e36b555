using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The level being browsed: where it searches (matches or segments) and the keyword whose
    /// sub-keywords form its groups. KeywordHeader is never null; an empty one means no level.
    /// </summary>
    public class NavigationHeader
    {
        public enum NavigationSourceEnum
        {
            Undefined = 0,
            Match = 1,
            Segment = 2
        }

        #region Constructors
        public NavigationHeader() : this(NavigationSourceEnum.Undefined) { }

        public NavigationHeader(NavigationSourceEnum navigationSource)
        {
            NavigationSource = navigationSource;
            KeywordHeader = new Keyword();
        }

        /// <summary>
        /// The header of a tree level: its source and a copy of its keyword.
        /// </summary>
        public NavigationHeader(NavigationTreeDefinitionItem navigationTreeDefinitionItem)
            : this(CreateNavigationSource(navigationTreeDefinitionItem.SearchSource))
        {
            if (navigationTreeDefinitionItem.Level != null)
                navigationTreeDefinitionItem.Level.DeepCopyTo(KeywordHeader);
        }
        #endregion

        #region Properties
        public NavigationSourceEnum NavigationSource { get; set; }
        public Keyword KeywordHeader { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Segment when the source searches in segments, else Match when it searches in matches,
        /// else Undefined.
        /// </summary>
        public static NavigationSourceEnum CreateNavigationSource(IFilter.FilterSourceFlags searchSource)
        {
            if ((searchSource & IFilter.FilterSourceFlags.Segment) != 0)
                return NavigationSourceEnum.Segment;
            if ((searchSource & IFilter.FilterSourceFlags.Match) != 0)
                return NavigationSourceEnum.Match;
            return NavigationSourceEnum.Undefined;
        }

        /// <summary>
        /// The header of the first level of the tree; a tree without levels gives an empty Match
        /// header.
        /// </summary>
        public static NavigationHeader CreateDefaultNavigationHeader(NavigationTreeDefinition navigationTreeDefinition)
        {
            if (navigationTreeDefinition != null && navigationTreeDefinition.Levels != null && navigationTreeDefinition.Levels.Count > 0)
                return new NavigationHeader(navigationTreeDefinition.Levels[0]);
            return new NavigationHeader(NavigationSourceEnum.Match);
        }

        public void DeepCopyTo(NavigationHeader target)
        {
            target.NavigationSource = NavigationSource;
            KeywordHeader.DeepCopyTo(target.KeywordHeader);
        }

        public override bool Equals(object obj)
        {
            NavigationHeader other = obj as NavigationHeader;
            return other != null && other.NavigationSource == NavigationSource && other.KeywordHeader.CompareTo(KeywordHeader) == 0;
        }

        public override int GetHashCode()
        {
            return KeywordHeader.GetHashCode() ^ (int)NavigationSource;
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write((byte)NavigationSource);
            KeywordHeader.SerializeBinaryTo(writer);
        }

        internal void DeserializeBinaryFrom(BinaryReader reader)
        {
            NavigationSource = (NavigationSourceEnum)reader.ReadByte();
            KeywordHeader.DeserializeBinaryFrom(reader);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Header");
            DocumentXml.Write(writer, "Source", NavigationSource.ToString());
            KeywordHeader.WriteXml(writer);
            writer.WriteEndElement();
        }

        internal void ReadXml(XElement element)
        {
            NavigationSource = DocumentXml.Enum(element, "Source", NavigationSourceEnum.Undefined);
            XElement keyword = element.Element("Kw");
            KeywordHeader = keyword == null ? new Keyword() : Keyword.FromXml(keyword);
        }
        #endregion
    }
}
