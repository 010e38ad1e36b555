/*
 * Holds one list ordering, a sort key plus a direction, and carries it through value equality,
 * hashing, a two-field binary form and an XML form. Both serialized forms write SortOrder before
 * IsAscending, and each reader expects that same order. The parameterless constructor gives Date,
 * descending.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The order in which a content list is shown.
    /// </summary>
    public class SortingContext
    {
        /// <summary>
        /// The binary form stores a member as one byte, which holds every value here: Date is 0, so
        /// SortByName is 7.
        /// </summary>
        public enum SortOrderEnum
        {
            Date = 0,
            Name,
            PublishMatchesFirst,
            CreationDateTime,
            ModificationDateTime,
            SortByCreationDate,
            SortByLastModificationDate,
            SortByName
        }

        #region Constructors
        public SortingContext() : this(SortOrderEnum.Date, false) { }

        public SortingContext(SortOrderEnum sortOrder, bool isAscending)
        {
            SortOrder = sortOrder;
            IsAscending = isAscending;
        }
        #endregion

        #region Properties
        public SortOrderEnum SortOrder { get; set; }
        public bool IsAscending { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Copies both fields onto an existing instance; target must not be null.
        /// </summary>
        public void DeepCopyTo(SortingContext target)
        {
            target.SortOrder = SortOrder;
            target.IsAscending = IsAscending;
        }

        public override bool Equals(object obj)
        {
            SortingContext other = obj as SortingContext;
            return other != null && other.SortOrder == SortOrder && other.IsAscending == IsAscending;
        }

        public override int GetHashCode()
        {
            // Packs the key above the direction bit, so equal contexts hash alike: SortByName (7)
            // ascending gives 7 << 1 | 1 = 15.
            return ((int)SortOrder << 1) | (IsAscending ? 1 : 0);
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write((byte)SortOrder);
            writer.Write(IsAscending);
        }

        internal void DeserializeBinaryFrom(BinaryReader reader)
        {
            // Reads in the order SerializeBinaryTo wrote: one byte for the key, then the
            // direction.
            SortOrder = (SortOrderEnum)reader.ReadByte();
            IsAscending = reader.ReadBoolean();
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Sorting");
            DocumentXml.Write(writer, "Order", SortOrder.ToString());
            DocumentXml.Write(writer, "Ascending", IsAscending ? "true" : "false");
            writer.WriteEndElement();
        }

        internal void ReadXml(XElement element)
        {
            SortOrder = DocumentXml.Enum(element, "Order", SortOrderEnum.Date);
            // Only the exact text "true" reads as ascending; any other value gives descending.
            IsAscending = DocumentXml.String(element, "Ascending") == "true";
        }
        #endregion
    }
}
