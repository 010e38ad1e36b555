/*
 * Holds the application state for one channel: a channel id, a view/edit mode, an optional content
 * context and an optional player context. It converts this state to and from a Base64 binary
 * string. The instance Serialize and Deserialize methods cover only the mode, content and player.
 * The static ToStringRepresentation and FromStringRepresentation put the channel id as an Int64 in
 * front of the same body, so the two string forms are not interchangeable. SerializeBinaryTo and
 * DeserializeBinaryFrom fix the byte order both paths share, and each nested context writes or
 * reads its own block in turn. ReferToSameContext compares two instances part by part and treats a
 * missing part as equal to that part's default.
 */
using System;
using System.Runtime.Serialization;
using Renmevik.Library.Base;
using System.IO;

namespace Renmevik.Library.Common
{
    [DataContract]
    public class ApplicationContext : IApplicationContext
    {
        #region Private Data
        private long m_channelId = 0;
        private IPlayerContext m_playerContext = null;
        private IContentContext m_contentContext = null;
        /// <summary>
        /// Starts in Organizer view with no edit mode, so a context built with the parameterless or
        /// channel-only constructor still has a mode to serialize and compare.
        /// </summary>
        private ApplicationMode m_applicationMode = new ApplicationMode(ApplicationMode.ViewModeEnum.Organizer);
        #endregion

        #region Constructors
        public ApplicationContext() { }
        public ApplicationContext(long channelId) { m_channelId = channelId; }
        public ApplicationContext(long channelId, ApplicationMode.ViewModeEnum applicationViewMode, IContentContext contentContext, IPlayerContext playerContext)
        {
            m_channelId = channelId;
            m_applicationMode = new ApplicationMode(applicationViewMode);
            m_contentContext = contentContext;
            m_playerContext = playerContext;
            // Runs after the channel id is stored because the check compares the player's content
            // pool against it. For example, channel 5 with a player reference in pool 7 leaves
            // PlayerContext null.
            ValidatePlayerContext();
        }
        private void ValidatePlayerContext()
        {
            // A player context with no content reference is kept. Only a reference whose PoolId
            // differs from the channel id causes the player context to be dropped.
            if (m_playerContext != null && m_playerContext.PlayerContentReference != null && m_playerContext.PlayerContentReference.PoolId != m_channelId)
            {
                m_playerContext = null;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get the channel id 
        /// </summary>
        /// <remarks>
        /// The channel identifies the proper authentication channel, such as a registered user or an anonymous publish channel. The channel also identify the environment context.
        /// </remarks>
        [DataMember]
        public long ChannelId
        {
            get { return m_channelId; }
            internal set { m_channelId = value; }
        }

        /// <summary>
        /// Provides access to the application mode context.
        /// </summary>
        [DataMember]
        public ApplicationMode ApplicationMode
        {
            get { return m_applicationMode; }
            internal set { m_applicationMode = value; }
        }

        /// <summary>
        /// Provides access to the player context
        /// </summary>
        [DataMember]
        public IPlayerContext PlayerContext
        {
            get { return m_playerContext; }
            internal set { m_playerContext = value; }
        }

        /// <summary>
        /// Provides access to the content context
        /// </summary>
        [DataMember]
        public IContentContext ContentContext
        {
            get { return m_contentContext; }
            internal set { m_contentContext = value; }
        }

        #endregion

        #region IContextBase Members
        public bool ReferToSameContext(IContextBase context)
        {
            // Any other IContextBase implementation, and null, never matches, even if it carries
            // the same values.
            ApplicationContext ac = context as ApplicationContext;
            if (ac == null)
                return false;

            if (ChannelId != ac.ChannelId)
                return false;

            // A null mode on this side matches only if the other side is also null or equals a
            // default mode (Organizer view, no edit mode).
            if (ApplicationMode == null)
            {
                // although unlikely, this case is theoretically possible
                if (ac.ApplicationMode != null && !ac.ApplicationMode.ReferToSameContext(new ApplicationMode()))
                    return false;
            }
            else
            {
                if (!ApplicationMode.ReferToSameContext(ac.ApplicationMode))
                    return false;
            }

            if (ContentContext == null)
            {
                // The probe has no search context, the document as target and no collection id,
                // which is the same shape DeserializeBinaryFrom starts from.
                if ((ac.ContentContext) != null && !ac.ContentContext.ReferToSameContext(new ContentContext(null, true, null)))
                    return false;
            }
            else
            {
                if (!ContentContext.ReferToSameContext(ac.ContentContext))
                    return false;
            }

            if (PlayerContext == null)
            {
                // although unlikely, this case is theoretically possible
                if (ac.PlayerContext != null && !ac.PlayerContext.ReferToSameContext(new PlayerContext(null)))
                    return false;
            }
            else
            {
                if (!PlayerContext.ReferToSameContext(ac.PlayerContext))
                    return false;
            }

            // Reached only when the channel, mode, content and player all matched.
            return true;
        }
        #endregion

        #region IBinarySerializable Members
        public string Serialize()
        {
            MemoryStream byteStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(byteStream);

            // Note: we deliberately don't take care of ChannelId.
            SerializeBinaryTo(writer);
            byteStream.Flush();

            // The result holds no channel id, so it can be read back by Deserialize on an instance
            // whose channel id is already set, but not by FromStringRepresentation.
            return Convert.ToBase64String(byteStream.ToArray());
        }

        public bool Deserialize(string serializedApplicationContext)
        {
            try {
                // Bad Base64, or a stream that ends early, throws here or in DeserializeBinaryFrom
                // and lands in the catch below.
                byte[] bytes = Convert.FromBase64String(serializedApplicationContext);
                MemoryStream byteStream = new MemoryStream(bytes, 0, bytes.Length);
                BinaryReader reader = new BinaryReader(byteStream);

                // Note: we deliberately don't take care of ChannelId.
                DeserializeBinaryFrom(reader);

                return true;
            }
            catch (Exception) {
                // On failure the mode returns to Organizer with no edit mode and both optional
                // contexts are cleared, so no half-read parts remain. The channel id is kept.
                m_applicationMode = new ApplicationMode();
                m_contentContext = null;
                m_playerContext = null;

                return false;
            }
        }

        public bool Deserialize(string serializedApplicationContext, long? collectionId)
        {
            // The collection id is applied only after a successful decode, so a failed decode
            // returns false without creating a content context.
            bool succeeded = Deserialize(serializedApplicationContext);
            if (succeeded && collectionId != null)
            {
                // There are three cases. With no content context, a new one holds only the id. One
                // without an id gets a copy with the id added. One that already has an id keeps
                // it, so collectionId 42 over a stored id of 17 leaves 17.
                if (m_contentContext == null)
                    m_contentContext = new ContentContext(collectionId.Value);
                else if (m_contentContext != null && !m_contentContext.ContentCollectionId.HasValue)
                {
                    // optimize-away memory allocation when the old value is so far okay
                    var context = new ContentContext(m_contentContext);
                    // Set on a copy made by the copy constructor, so the decoded object is
                    // replaced rather than changed in place.
                    context.ContentCollectionId = collectionId;
                    m_contentContext = context;
                }
            }

            return succeeded;
        }

        public void SerializeBinaryTo(BinaryWriter writer)
        {
            // Layout: version byte, mode block, then a presence flag plus content block, then a
            // presence flag plus player block. DeserializeBinaryFrom reads them in exactly this
            // order.
            const byte version = 1;
            writer.Write(version);

            // The mode block has no presence flag, so m_applicationMode must be non-null when this
            // runs.
            m_applicationMode.SerializeBinaryTo(writer);

            bool contentIsAvailable = (m_contentContext != null);
            writer.Write(contentIsAvailable);
            if (contentIsAvailable)
            {
                m_contentContext.SerializeBinaryTo(writer);
            }

            bool playerContextIsAvailable = m_playerContext != null;
            writer.Write(playerContextIsAvailable);
            if (playerContextIsAvailable)
            {
                m_playerContext.SerializeBinaryTo(writer);
            }
        }

        public void DeserializeBinaryFrom(BinaryReader reader)
        {
            // Consumes the version byte written first by SerializeBinaryTo, so the next read
            // starts at the mode block.
            byte version = reader.ReadByte();

            // The mode is read into the existing ApplicationMode object rather than a new one.
            m_applicationMode.DeserializeBinaryFrom(reader);

            bool contentIsAvailable = reader.ReadBoolean();
            // A false flag leaves the current content context as it was rather than clearing it.
            if (contentIsAvailable)
            {
                // A fresh instance with no search context and DocumentIsTarget true. Its own
                // DeserializeBinaryFrom then fills or defaults each field according to its version
                // byte.
                m_contentContext = new ContentContext(null, true, null);
                m_contentContext.DeserializeBinaryFrom(reader);
            }

            bool playerContextIsAvailable = reader.ReadBoolean();
            if (playerContextIsAvailable)
            {
                m_playerContext = new PlayerContext(null);
                m_playerContext.DeserializeBinaryFrom(reader);
                // Re-applies the pool check, so a decoded player context whose content pool
                // differs from the channel id is discarded here too.
                ValidatePlayerContext();
            }
        }
        #endregion

        #region Static APIs
        public static IApplicationContext FromStringRepresentation(string serializedRepresentation)
        {
            try
            {
                // Null or empty input yields null without attempting to decode.
                if (String.IsNullOrEmpty(serializedRepresentation))
                    return null;

                byte[] bytes = Convert.FromBase64String(serializedRepresentation);
                MemoryStream byteStream = new MemoryStream(bytes, 0, bytes.Length);
                BinaryReader reader = new BinaryReader(byteStream);

                // Reads the Int64 channel id that ToStringRepresentation writes in front of the
                // body, then reads the body as DeserializeBinaryFrom expects it.
                long channelId = reader.ReadInt64();
                ApplicationContext context = new ApplicationContext(channelId);
                context.DeserializeBinaryFrom(reader);

                return context;
            }
            catch (Exception)
            {
                // Any decode or read failure yields null instead of a partly filled context.
                return null;
            }
        }

        public static string ToStringRepresentation(IApplicationContext applicationContext)
        {
            if (applicationContext == null)
                return null;


            MemoryStream byteStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(byteStream);

            // The channel id goes first so that FromStringRepresentation can construct the context
            // with it before the pool check in DeserializeBinaryFrom runs.
            writer.Write(applicationContext.ChannelId);

            applicationContext.SerializeBinaryTo(writer);
            byteStream.Flush();

            return Convert.ToBase64String(byteStream.ToArray());
        }
        #endregion
    }
}
