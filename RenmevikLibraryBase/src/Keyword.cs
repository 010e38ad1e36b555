/*
 * Holds a keyword as an ordered list of string components and gives it value semantics. CompareTo
 * orders keywords component by component, and Equals and GetHashCode both go by the components, so
 * keywords can serve as dictionary keys and in sorted lists. The same component list has three
 * forms: a count-prefixed binary stream, a Kw element with one C child per component, and a joined
 * string for display. Each reader rebuilds the list in the order it was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// One keyword: a path of components from the most general to the most precise, for example
    /// "Player", "John". Two keywords are the same when their components are the same, in order.
    /// </summary>
    public class Keyword : List<string>, IComparable<Keyword>
    {
        #region Constructors
        public Keyword() { }
        public Keyword(IEnumerable<string> components) : base(components) { }
        #endregion

        #region Properties
        public bool IsEmpty
        {
            get { return this.Count == 0; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces target's components with this keyword's. Strings are immutable, so sharing them
        /// leaves the two keywords independent.
        /// </summary>
        public void DeepCopyTo(Keyword target)
        {
            target.Clear();
            target.AddRange(this);
        }

        /// <summary>
        /// Ordinal comparison, component by component; a keyword that is a prefix of another sorts
        /// first.
        /// </summary>
        public int CompareTo(Keyword other)
        {
            if (other == null)
                return 1;

            // Only the shared prefix is compared component by component. For example, comparing
            // Player,John with Player finds an equal prefix, then count 2 against 1 gives a
            // positive result, so the longer keyword sorts after.
            int count = System.Math.Min(this.Count, other.Count);
            for (int i = 0; i < count; ++i)
            {
                int result = string.CompareOrdinal(this[i], other[i]);
                if (result != 0)
                    return result;
            }
            return this.Count.CompareTo(other.Count);
        }

        public override bool Equals(object obj)
        {
            // A null or non-Keyword obj becomes null, which CompareTo ranks below this keyword, so
            // Equals returns false for it.
            return CompareTo(obj as Keyword) == 0;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (string component in this)
                hash = hash * 31 + (component ?? string.Empty).GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return string.Join(KeywordList.COMPONENT_SEPARATOR.ToString(), this);
        }

        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            // Layout: the component count as Int32, then each component as a length-prefixed
            // string. DeserializeBinaryFrom reads the same order.
            writer.Write(this.Count);
            foreach (string component in this)
                writer.Write(component ?? string.Empty);
        }

        internal void DeserializeBinaryFrom(BinaryReader reader)
        {
            // Clears first so the result holds only what the stream carries. A component that was
            // null when written comes back as an empty string.
            this.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
                this.Add(reader.ReadString());
        }

        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Kw");
            foreach (string component in this)
                writer.WriteElementString("C", component ?? string.Empty);
            writer.WriteEndElement();
        }

        internal static Keyword FromXml(System.Xml.Linq.XElement element)
        {
            Keyword keyword = new Keyword();
            foreach (var component in element.Elements("C"))
                keyword.Add(component.Value);
            return keyword;
        }
        #endregion
    }
}
