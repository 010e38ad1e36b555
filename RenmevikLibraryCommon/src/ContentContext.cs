/*
 * Holds the content side of an application context: an optional collection id, an optional
 * preferred navigation tree index, an optional search context, a document-target flag and a start
 * index. SerializeBinaryTo always writes format version 4. DeserializeBinaryFrom reads versions 1
 * to 4 by branching on the version byte and supplying defaults for fields that older versions
 * lack. The constructors that take a search context or another content context store the result of
 * DeepClone rather than the given instance. ReferToSameContext compares only the search context,
 * the collection id and the document-target flag.
 */
using System;
using Renmevik.Library.Base;
using System.Runtime.Serialization;
using System.IO;

namespace Renmevik.Library.Common
{
    /// <summary>
    /// ContentContext describes the complete constraint context of a given action. It contains reference to the content and the search constraints. 
    /// </summary>
    [DataContract]
    public class ContentContext : IContentContext
    {
        #region Private Data
        private SearchContext m_searchContext;
        private long? m_contentCollectionId;
        private short? m_preferedNavigationTreeIndex = null;
        private int m_contentStartIndex = 0;
        private bool m_documentIsTarget = true;
        #endregion

        #region Constructors
        public ContentContext()
        {
            m_contentCollectionId = null;
            m_preferedNavigationTreeIndex = null;
            m_documentIsTarget = true;
            m_searchContext = new SearchContext();
        }

        /// <summary>
        /// Sets only the collection id. The search context stays null and the other fields keep
        /// their initializer values.
        /// </summary>
        internal ContentContext(long collectionId) { m_contentCollectionId = collectionId; }

        public ContentContext(SearchContext searchContext, bool documentIsTarget, long? contentCollectionId)
        {
            m_contentCollectionId = contentCollectionId;
            m_preferedNavigationTreeIndex = null;
            m_documentIsTarget = documentIsTarget;
            // A null argument leaves the search context null. Otherwise the field holds the
            // DeepClone result, not the caller's object.
            if (searchContext != null)
                m_searchContext = searchContext.DeepClone() as SearchContext;
        }

        /// <summary>
        /// Copies the fields of any IContentContext implementation. A null source gives no
        /// collection id, the document as target and start index 0.
        /// </summary>
        internal ContentContext(IContentContext other)
        {
            if (other != null)
            {
                m_contentCollectionId = other.ContentCollectionId;
                m_preferedNavigationTreeIndex = other.PreferedNavigationTreeIndex;
                m_documentIsTarget = other.DocumentIsTarget;
                m_contentStartIndex = other.ContentStartIndex;
                if (other.SearchContext != null)
                    m_searchContext = other.SearchContext.DeepClone() as SearchContext;
            }
        }
        #endregion

        #region Properties

        [DataMember]
        public SearchContext SearchContext { get { return m_searchContext; } internal set { m_searchContext = value; } }
        [DataMember]
        public long? ContentCollectionId { get { return m_contentCollectionId; } internal set { m_contentCollectionId = value; } }
        [DataMember]
        public short? PreferedNavigationTreeIndex { get { return m_preferedNavigationTreeIndex; } set { m_preferedNavigationTreeIndex = value; } }
        [DataMember]
        public bool DocumentIsTarget { get { return m_documentIsTarget; } internal set { m_documentIsTarget = value; } }

        /// <summary>
        /// Gets or sets the index of the first content item to be displayed by the application.
        /// </summary>
        [DataMember]
        public int ContentStartIndex { get { return m_contentStartIndex; } set { m_contentStartIndex = value; } }
        #endregion

        #region IBinarySerializable Members
        #region serialization

        public void SerializeBinaryTo(BinaryWriter writer)
        {
            // Layout: version byte, flag plus UInt32 collection id, flag plus Int16 navigation
            // index, flag plus search block, the document-target bool, then the Int32 start index.
            const byte version = 4;
            writer.Write(version);

            writer.Write(m_contentCollectionId.HasValue);
            if (m_contentCollectionId.HasValue)
                writer.Write((UInt32)m_contentCollectionId.Value);

            writer.Write(m_preferedNavigationTreeIndex.HasValue);
            if (m_preferedNavigationTreeIndex.HasValue)
                writer.Write(m_preferedNavigationTreeIndex.Value);

            bool serialize = (m_searchContext != null);
            writer.Write(serialize);
            if (serialize)
                m_searchContext.SerializeBinaryTo(writer);

            writer.Write(m_documentIsTarget);
            writer.Write(m_contentStartIndex);
        }

        public void DeserializeBinaryFrom(BinaryReader reader)
        {
            byte version = reader.ReadByte();

            // Fields are read in write order. A stream too short for the version it claims throws
            // from the reader.
            bool hasContentCollectionId = reader.ReadBoolean();
            // A false flag leaves the field as it was, which on a fresh instance is null.
            if (hasContentCollectionId)
                m_contentCollectionId = (Int64)reader.ReadUInt32();

            // The navigation index exists from version 3 on. For example, a version 2 stream goes
            // straight from the collection id to the search flag, and the index is set to null.
            if (version >= 3)
            {
                bool hasPreferedNavigationTreeIndex = reader.ReadBoolean();
                if (hasPreferedNavigationTreeIndex)
                    m_preferedNavigationTreeIndex = reader.ReadInt16();
            }
            else
            {
                m_preferedNavigationTreeIndex = null;
            }

            bool hasSearchContext = reader.ReadBoolean();
            if (hasSearchContext)
            {
                m_searchContext = new SearchContext();
                m_searchContext.DeserializeBinaryFrom(reader);
            }

            // Version 1 streams end after the search block, so the flag defaults to true and,
            // below, the start index defaults to 0.
            if (version >= 2)
                m_documentIsTarget = reader.ReadBoolean();
            else
                m_documentIsTarget = true;

            if (version >= 4)
                m_contentStartIndex = reader.ReadInt32();
            else
                m_contentStartIndex = 0;
        }

        public bool ReferToSameContext(IContextBase context)
        {
            ContentContext contentContext = context as ContentContext;
            if (contentContext == null)
                return false;

            if (SearchContext == null)
            {
                // although unlikely, this case is theoretically possible
                if (contentContext.SearchContext != null && !contentContext.SearchContext.Equals(new SearchContext()))
                    return false;
            }
            else
            {
                if (!SearchContext.Equals(contentContext.SearchContext))
                    return false;
            }

            // Nullable comparison, so a null id matches only another null id.
            if (this.ContentCollectionId != contentContext.ContentCollectionId)
                return false;

            if (this.DocumentIsTarget != contentContext.DocumentIsTarget)
                return false;

            // PreferedNavigationTreeIndex and ContentStartIndex are not compared, so contexts that
            // differ only there count as the same.
            return true;
        }
        #endregion
        #endregion
    }
}
