/*
 * Holds the player's state and implements IPlayerContext: the content reference being played, the
 * storyboard open flag, the storyboard text and keyword filters, a filter mask and a legacy
 * commented-segments flag. It can be persisted as a data contract through its DataMember
 * properties, or as a versioned binary record through SerializeBinaryTo and DeserializeBinaryFrom,
 * which must read fields in exactly the order they are written. ReferToSameContext decides whether
 * two instances describe the same player state.
 */
using System.Runtime.Serialization;
using Renmevik.Library.Base;

namespace Renmevik.Library.Common
{
    [DataContract]
    public class PlayerContext : IPlayerContext
    {
        /// <summary>
        /// Starts with no content reference; the other fields take their declared defaults.
        /// </summary>
        public PlayerContext()
            : this(null)
        {
        }

        public PlayerContext(DCPReference playerContentReference)
        {
            m_playerContentReference = playerContentReference;
        }

        #region IPlayerContext Members

        [DataMember]
        public DCPReference PlayerContentReference
        {
            get { return m_playerContentReference; }
            set { m_playerContentReference = value; }
        }

        [DataMember]
        public bool IsStoryboardOpen
        {
            get { return m_isStoryboardOpen; }
            set { m_isStoryboardOpen = value; }
        }

        [DataMember]
        public string StoryboardFilter
        {
            get { return m_storyboardFilter; }
            // Null is stored as an empty string, which keeps the value writable by
            // SerializeBinaryTo.
            set { m_storyboardFilter = value ?? string.Empty; }
        }

        [DataMember]
        public KeywordList StoryboardKeywordListFilter
        {
            get { return m_storyboardKeywordListFilter; }
            set { m_storyboardKeywordListFilter = value; }
        }

        [DataMember]
        public int FilterMask
        {
            get { return m_filterMask; }
            set { m_filterMask = value; }
        }

        [DataMember]
        [System.Obsolete("ShowCommentedSegments is deprecated (only used in Silverlight). Use FilterMask instead.")]
        public bool ShowCommentedSegments
        {
            get { return m_showCommentedSegments; }
            set { m_showCommentedSegments = value; }
        }

        #endregion

        #region IContextBase Members

        public void SerializeBinaryTo(System.IO.BinaryWriter writer)
        {
            // Version 3 is always written; the reader checks this byte before each later group of
            // fields so it can still read older records.
            byte version = 3;  // +FilterMask
            // v0 member variables
            writer.Write(version);
            // The content reference is stored as its path string, or as an empty string when it is
            // null.
            writer.Write(SerializePlayerContentReference());
            writer.Write(m_isStoryboardOpen);
            writer.Write(m_storyboardFilter);
            writer.Write(m_showCommentedSegments);

            // v1 member variables
            bool hasKeywordListFilter = m_storyboardKeywordListFilter != null;
            // A presence flag comes before the keyword list so that a null list reads back as
            // null.
            writer.Write(hasKeywordListFilter);
            if (hasKeywordListFilter)
            {
                m_storyboardKeywordListFilter.SerializeBinaryTo(writer);
            }

            // v3 member variables
            writer.Write(m_filterMask);
        }

        /// <summary>
        /// Values are read by position with no field markers, so any change to the write order must
        /// be matched here. Fields missing from an older version are left untouched: a version 0
        /// record keeps the current keyword list filter, and any record before version 3 keeps the
        /// current filter mask.
        /// </summary>
        public void DeserializeBinaryFrom(System.IO.BinaryReader reader)
        {
            // v0 version code
            byte version = reader.ReadByte();
            // v0 member variables
            DeserializePlayerContentReference(reader.ReadString());
            m_isStoryboardOpen = reader.ReadBoolean();
            m_storyboardFilter = reader.ReadString();
            m_showCommentedSegments = reader.ReadBoolean();

            // v1 member variables
            if (version >= 1)
            {
                bool hasKeywordListFilter = reader.ReadBoolean();
                if (hasKeywordListFilter)
                {
                    m_storyboardKeywordListFilter = new KeywordList();
                    m_storyboardKeywordListFilter.DeserializeBinaryFrom(reader);
                }
                else
                {
                    m_storyboardKeywordListFilter = null;
                }
            }

            // v2 member variables (Removed in v3)

            // v3 member variables
            if (version >= 3)
            {
                m_filterMask = reader.ReadInt32();
            }
        }

        #endregion

        #region Overloaded Equals method
        /// <summary>
        /// Two player contexts match when the storyboard open state, storyboard text, filter mask,
        /// content reference and keyword list filter all agree; ShowCommentedSegments is not
        /// compared. A null argument or any other IContextBase type yields false.
        /// </summary>
        public bool ReferToSameContext(IContextBase context)
        {
            PlayerContext playerContext = context as PlayerContext;
            if (playerContext == null)
            {
                // Do not refer to the same context
                return false;
            }

            if (IsStoryboardOpen != playerContext.IsStoryboardOpen)
            {
                // Do not refer to the same context
                return false;
            }

            if (StoryboardFilter != playerContext.StoryboardFilter)
            {
                // Do not refer to the same context
                return false;
            }

            if (FilterMask != playerContext.FilterMask)
            {
                // Do not refer to the same context
                return false;
            }

            // Both references null counts as a match; exactly one null does not.
            if ((playerContext.PlayerContentReference != null) || (PlayerContentReference != null))
            {
                if ((playerContext.PlayerContentReference == null) || (PlayerContentReference == null))
                {
                    // Do not refer to the same context
                    return false;
                }

                // Match, collection and pool ids must agree before any segment-level detail is
                // considered.
                bool areSame = (playerContext.PlayerContentReference.MatchId == PlayerContentReference.MatchId) &&
                    (playerContext.PlayerContentReference.CollectionId == PlayerContentReference.CollectionId) &&
                    (playerContext.PlayerContentReference.PoolId == PlayerContentReference.PoolId);
                if (!areSame)
                {
                    // Do not refer to the same context
                    return false;
                }

                // Segment and position are compared only when both references are in single mode.
                // For example, references with SegmentId 5 and 7 but Position -1 in both are not
                // in single mode, so with equal match, collection and pool ids they count as the
                // same context.
                bool isSinglePlayerMode = IsPlayerSingleMode(playerContext.PlayerContentReference);
                bool isThisSinglePlayerMode = IsPlayerSingleMode(PlayerContentReference);
                if (isSinglePlayerMode != isThisSinglePlayerMode)
                {
                    // Do not refer to the same context
                    return false;
                }

                if (isSinglePlayerMode)
                {
                    if (isThisSinglePlayerMode)
                    {
                        areSame =
                            (playerContext.PlayerContentReference.SegmentId == PlayerContentReference.SegmentId) &&
                            (playerContext.PlayerContentReference.Position == PlayerContentReference.Position);
                        if (!areSame)
                        {
                            // Do not refer to the same context
                            return false;
                        }
                    }
                }
            }

            // A null filter matches only a null filter; otherwise KeywordList.Equals decides.
            if (StoryboardKeywordListFilter == null)
            {
                return playerContext.StoryboardKeywordListFilter == null;
            }
            return StoryboardKeywordListFilter.Equals(playerContext.StoryboardKeywordListFilter);
        }

        /// <summary>
        /// Single mode requires a reference with a positive SegmentId and a Position other than -1.
        /// </summary>
        private bool IsPlayerSingleMode(DCPReference playerContentReference)
        {
            return (playerContentReference != null) &&
                (playerContentReference.SegmentId > 0) &&
                (playerContentReference.Position != -1);
        }
        #endregion

        #region Private member functions

        private string SerializePlayerContentReference()
        {
            if (m_playerContentReference != null)
            {
                return m_playerContentReference.ToPathStringForm();
            }

            return string.Empty;
        }

        /// <summary>
        /// An empty string gives a null reference. A string that makes the DCPReference constructor
        /// throw also gives null instead of failing the whole read.
        /// </summary>
        private void DeserializePlayerContentReference(string contentReferenceString)
        {
            m_playerContentReference = null;
            if (!string.IsNullOrEmpty(contentReferenceString))
            {
                try
                {
                    m_playerContentReference = new DCPReference(contentReferenceString);
                }
                catch (System.Exception)
                {
                    m_playerContentReference = null;
                }
            }
        }
        #endregion

        #region Private member variables
        private DCPReference m_playerContentReference;
        private bool m_isStoryboardOpen;
        private string m_storyboardFilter = string.Empty;
        private KeywordList m_storyboardKeywordListFilter;
        private int m_filterMask = 4094;

        private bool m_showCommentedSegments = true;
        #endregion
    }
}
