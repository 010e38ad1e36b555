using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Reference to one content of the platform: a pool (channel), a collection in it, a match
    /// (document), a scene and a segment of that match, and a position in the segment; a match
    /// may also be named by its UUID. Its path form "pool/collection/match/scene/segment[/position]
    /// [/uuid]" is what links and saved contexts carry.
    /// </summary>
    [DataContract]
    public class DCPReference
    {
        #region Private Data
        private const char PATH_SEPARATOR = '/';
        private long m_poolId;
        private long m_collectionId;
        private long m_matchId;
        private long m_sceneId;
        private long m_segmentId;
        private long m_position = -1;
        private Guid m_matchUuid = Guid.Empty;
        #endregion

        #region Constructors
        public DCPReference() { }
        public DCPReference(long poolId) { m_poolId = poolId; }
        public DCPReference(long poolId, long collectionId) : this(poolId) { m_collectionId = collectionId; }
        public DCPReference(long poolId, long collectionId, long matchId) : this(poolId, collectionId) { m_matchId = matchId; }
        public DCPReference(long poolId, long collectionId, long matchId, long sceneId) : this(poolId, collectionId, matchId) { m_sceneId = sceneId; }
        public DCPReference(long poolId, long collectionId, long matchId, long sceneId, long segmentId) : this(poolId, collectionId, matchId, sceneId) { m_segmentId = segmentId; }

        public DCPReference(DCPReference other)
        {
            if (other != null)
                other.DeepCopyTo(this);
        }

        /// <summary>
        /// Parses the path form written by ToPathStringForm (the ids in order, then the position;
        /// a part that is a UUID is the match UUID); a value still URL-escaped (as an app link's
        /// query carries it) is unescaped first. Throws FormatException on anything else.
        /// </summary>
        public DCPReference(string pathStringForm)
        {
            if (string.IsNullOrEmpty(pathStringForm))
                throw new FormatException("Empty content reference.");

            string path = pathStringForm.IndexOf('%') >= 0 ? Uri.UnescapeDataString(pathStringForm) : pathStringForm;
            string[] parts = path.Trim().Trim(PATH_SEPARATOR).Split(PATH_SEPARATOR);
            long[] values = new long[] { 0, 0, 0, 0, 0, -1 };
            int count = 0;
            foreach (string part in parts)
            {
                Guid uuid;
                if (part.Length > 20 && Guid.TryParse(part, out uuid) && m_matchUuid == Guid.Empty)
                    m_matchUuid = uuid;
                else if (count < values.Length && long.TryParse(part, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out values[count]))
                    ++count;
                else
                    throw new FormatException("Invalid content reference: " + pathStringForm);
            }

            m_poolId = values[0];
            m_collectionId = values[1];
            m_matchId = values[2];
            m_sceneId = values[3];
            m_segmentId = values[4];
            m_position = values[5];
        }
        #endregion

        #region Properties
        [DataMember]
        public long PoolId { get { return m_poolId; } set { m_poolId = value; } }
        [DataMember]
        public long CollectionId { get { return m_collectionId; } set { m_collectionId = value; } }
        [DataMember]
        public long MatchId { get { return m_matchId; } set { m_matchId = value; } }
        [DataMember]
        public long SceneId { get { return m_sceneId; } set { m_sceneId = value; } }
        [DataMember]
        public long SegmentId { get { return m_segmentId; } set { m_segmentId = value; } }
        /// <summary>
        /// Position in the segment; -1 when the reference carries none.
        /// </summary>
        [DataMember]
        public long Position { get { return m_position; } set { m_position = value; } }
        [DataMember]
        public Guid MatchUuid { get { return m_matchUuid; } set { m_matchUuid = value; } }

        /// <summary>
        /// The deepest level that the reference names decides what it is.
        /// </summary>
        public bool IsSegment { get { return m_segmentId != 0; } }
        public bool IsScene { get { return m_segmentId == 0 && m_sceneId != 0; } }
        public bool IsMatch { get { return m_segmentId == 0 && m_sceneId == 0 && m_matchId != 0; } }
        public bool IsCollection { get { return m_segmentId == 0 && m_sceneId == 0 && m_matchId == 0 && m_collectionId != 0; } }
        public bool IsPool { get { return m_segmentId == 0 && m_sceneId == 0 && m_matchId == 0 && m_collectionId == 0; } }
        #endregion

        #region Methods
        /// <summary>
        /// The reference of the match that holds this content (scene, segment and position dropped).
        /// </summary>
        public DCPReference MatchOf()
        {
            return new DCPReference(m_poolId, m_collectionId, m_matchId) { MatchUuid = m_matchUuid };
        }

        public void DeepCopyTo(DCPReference target)
        {
            target.m_poolId = m_poolId;
            target.m_collectionId = m_collectionId;
            target.m_matchId = m_matchId;
            target.m_sceneId = m_sceneId;
            target.m_segmentId = m_segmentId;
            target.m_position = m_position;
            target.m_matchUuid = m_matchUuid;
        }

        /// <summary>
        /// Writes the ids separated by '/', leaving out trailing zero ids; the position is written
        /// (after all five ids) only when it is set, and the match UUID last when there is one.
        /// </summary>
        public string ToPathStringForm()
        {
            long[] values = new long[] { m_poolId, m_collectionId, m_matchId, m_sceneId, m_segmentId };
            int count = values.Length;
            if (m_position == -1)
            {
                while (count > 1 && values[count - 1] == 0)
                    --count;
            }

            var parts = new System.Collections.Generic.List<string>();
            for (int i = 0; i < count; ++i)
                parts.Add(values[i].ToString(CultureInfo.InvariantCulture));
            if (m_position != -1)
                parts.Add(m_position.ToString(CultureInfo.InvariantCulture));
            if (m_matchUuid != Guid.Empty)
                parts.Add(m_matchUuid.ToString());

            return string.Join(PATH_SEPARATOR.ToString(), parts);
        }

        public override string ToString()
        {
            return ToPathStringForm();
        }

        public override bool Equals(object obj)
        {
            DCPReference other = obj as DCPReference;
            return other != null && other.m_poolId == m_poolId && other.m_collectionId == m_collectionId &&
                other.m_matchId == m_matchId && other.m_sceneId == m_sceneId &&
                other.m_segmentId == m_segmentId && other.m_position == m_position &&
                other.m_matchUuid == m_matchUuid;
        }

        /// <summary>
        /// References compare as values (as Equals does); null equals only null.
        /// </summary>
        public static bool operator ==(DCPReference left, DCPReference right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(DCPReference left, DCPReference right)
        {
            return !(left == right);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_poolId, m_collectionId, m_matchId, m_sceneId, m_segmentId, m_position, m_matchUuid);
        }
        #endregion
    }
}
