/*
 * Describes a keyword filter by its keyword list, the source flags it applies to and an And/Or
 * logic. It gives the filter value equality, a deep clone and two persisted forms. The binary form
 * writes the source as Int32, the logic as one byte, then the keyword list, and
 * DeserializeBinaryFrom reads them in that order. The XML form stores source and logic by enum
 * name and passes Match and And as the defaults when reading them.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Keeps the content (matches or segments, by FilterSource) whose keywords hold all (And)
    /// or any (Or) of the filter's keywords.
    /// </summary>
    public class KeywordFilter : IFilter
    {
        /// <summary>
        /// The numeric values are written as a byte in the binary form, so changing them changes
        /// how saved filters are read back.
        /// </summary>
        public enum LogicEnum
        {
            And = 0,
            Or = 1
        }

        #region Constructors
        public KeywordFilter() : this(new KeywordList(), IFilter.FilterSourceFlags.Match, LogicEnum.And) { }

        public KeywordFilter(KeywordList keywordList, IFilter.FilterSourceFlags filterSource, LogicEnum logic)
        {
            // A null list is replaced by an empty one, so KeywordList is never null and Equals,
            // GetHashCode and the writers use it without checks.
            KeywordList = keywordList ?? new KeywordList();
            FilterSource = filterSource;
            Logic = logic;
        }
        #endregion

        #region Properties
        public KeywordList KeywordList { get; private set; }
        public IFilter.FilterSourceFlags FilterSource { get; private set; }
        public LogicEnum Logic { get; private set; }
        #endregion

        #region Methods
        public KeywordFilter DeepClone()
        {
            return new KeywordFilter(KeywordList.DeepClone(), FilterSource, Logic);
        }

        public override bool Equals(object obj)
        {
            KeywordFilter other = obj as KeywordFilter;
            return other != null && other.FilterSource == FilterSource && other.Logic == Logic && other.KeywordList.Equals(KeywordList);
        }

        public override int GetHashCode()
        {
            // Logic is shifted by 8 so it does not land on the same bits as small FilterSource
            // values. For example, Or (1) shifted gives 256 before mixing with the source and the
            // list hash.
            return KeywordList.GetHashCode() ^ (int)FilterSource ^ ((int)Logic << 8);
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write((int)FilterSource);
            writer.Write((byte)Logic);
            KeywordList.SerializeBinaryTo(writer);
        }

        internal static KeywordFilter DeserializeBinaryFrom(BinaryReader reader)
        {
            var source = (IFilter.FilterSourceFlags)reader.ReadInt32();
            var logic = (LogicEnum)reader.ReadByte();
            KeywordList keywords = new KeywordList();
            keywords.DeserializeBinaryFrom(reader);
            // Goes through the constructor, so the result holds the freshly read list with its
            // source and logic.
            return new KeywordFilter(keywords, source, logic);
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("KeywordFilter");
            DocumentXml.Write(writer, "Source", FilterSource.ToString());
            DocumentXml.Write(writer, "Logic", Logic.ToString());
            KeywordList.WriteXml(writer, "Keywords");
            writer.WriteEndElement();
        }

        internal static KeywordFilter FromXml(XElement element)
        {
            return new KeywordFilter(
                KeywordList.FromXml(element.Element("Keywords")),
                DocumentXml.Enum(element, "Source", IFilter.FilterSourceFlags.Match),
                DocumentXml.Enum(element, "Logic", LogicEnum.And));
        }
        #endregion
    }
}
