using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The keywords of one entity (document, media, scene or segment). Stored in the database as
    /// one mapping string: keywords separated by ';', components of a keyword by '|'.
    /// </summary>
    public class KeywordList : List<Keyword>
    {
        internal const char KEYWORD_SEPARATOR = ';';
        internal const char COMPONENT_SEPARATOR = '|';

        #region Constructors
        public KeywordList() { }
        public KeywordList(IEnumerable<Keyword> keywords) : base(keywords) { }
        #endregion

        #region Methods
        /// <summary>
        /// True when a keyword with the same components is already in the list.
        /// </summary>
        public bool ContainsSameValue(Keyword keyword)
        {
            return keyword != null && this.Any(k => k.CompareTo(keyword) == 0);
        }

        public void DeepCopyTo(KeywordList target)
        {
            target.Clear();
            foreach (Keyword keyword in this)
            {
                Keyword copy = new Keyword();
                keyword.DeepCopyTo(copy);
                target.Add(copy);
            }
        }

        public KeywordList DeepClone()
        {
            KeywordList clone = new KeywordList();
            DeepCopyTo(clone);
            return clone;
        }

        /// <summary>
        /// The string stored in the database for this list.
        /// </summary>
        public string ToDBMappingString()
        {
            StringBuilder builder = new StringBuilder();
            foreach (Keyword keyword in this)
            {
                if (builder.Length > 0)
                    builder.Append(KEYWORD_SEPARATOR);
                builder.Append(string.Join(COMPONENT_SEPARATOR.ToString(), keyword));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Length of the database mapping string, without building it.
        /// </summary>
        public int EvalLengthOfDBMappingString()
        {
            int length = 0;
            foreach (Keyword keyword in this)
            {
                foreach (string component in keyword)
                    length += (component ?? string.Empty).Length;
                length += System.Math.Max(keyword.Count - 1, 0);
            }
            return length + System.Math.Max(this.Count - 1, 0);
        }

        /// <summary>
        /// Same keywords in the same order.
        /// </summary>
        public override bool Equals(object obj)
        {
            KeywordList other = obj as KeywordList;
            if (other == null || other.Count != this.Count)
                return false;
            for (int i = 0; i < this.Count; ++i)
            {
                if (this[i].CompareTo(other[i]) != 0)
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 19;
            foreach (Keyword keyword in this)
                hash = hash * 31 + keyword.GetHashCode();
            return hash;
        }

        public void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write(this.Count);
            foreach (Keyword keyword in this)
                keyword.SerializeBinaryTo(writer);
        }

        public void DeserializeBinaryFrom(BinaryReader reader)
        {
            this.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                Keyword keyword = new Keyword();
                keyword.DeserializeBinaryFrom(reader);
                this.Add(keyword);
            }
        }

        internal void WriteXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            foreach (Keyword keyword in this)
                keyword.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Null when the element is missing, so a list that was null is read back as null.
        /// </summary>
        internal static KeywordList FromXml(XElement element)
        {
            if (element == null)
                return null;
            return new KeywordList(element.Elements("Kw").Select(Keyword.FromXml));
        }
        #endregion
    }
}
