/*
 * Describes how the application is shown: a required view mode (Organizer or Player) and an
 * optional edit mode. It has a compact three-byte binary form and integer mirrors of both enums
 * for data contract serialization. Serialize and Deserialize wrap the binary form in Base64.
 * ReferToSameContext treats two modes as the same when both enum values match.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using Renmevik.Library.Base;

namespace Renmevik.Library.Common
{
    [DataContract]
    public class ApplicationMode : IContextBase
    {
        /// <summary>
        /// The definition of the possible edit mode
        /// </summary>
        public enum EditModeEnum
        {
            Edit_Define = 1,
            Edit_Manage = 2
        }

        /// <summary>
        /// The definition of the possible view mode
        /// </summary>
        public enum ViewModeEnum
        {
            Organizer = 1,
            Player = 2
        }

        /// <summary>
        /// Defaults to Organizer view with no edit mode, the same values Deserialize restores on
        /// failure.
        /// </summary>
        public ApplicationMode()
        {
            InitDefaultValues();
        }

        public ApplicationMode(ViewModeEnum viewMode)
        {
            EditMode = null;
            ViewMode = viewMode;
        }

        private void InitDefaultValues()
        {
            EditMode = null;
            ViewMode = ViewModeEnum.Organizer;
        }

        public EditModeEnum? EditMode { get; set; }

        /// <summary>
        /// Exposes EditMode to the data contract as an int, with 0 standing for no edit mode
        /// because 0 is not a member of EditModeEnum.
        /// </summary>
        [DataMember]
        internal int EditModeAsInt
        {
            get { return EditMode == null ? 0 : (int)EditMode.Value; }
            set { EditMode = (value == 0) ? null : (EditModeEnum?)value; }
        }

        public ViewModeEnum ViewMode { get; set; }

        [DataMember]
        internal int ViewModeAsInt
        {
            get { return (int)ViewMode; }
            // The cast does not check the value against the enum, so an undefined number is stored
            // as is.
            set { ViewMode = (ViewModeEnum)value; }
        }

        public static ViewModeEnum GetDefaultApplicationViewMode(DCPReference contentReference)
        {
            // A non-null reference with a non-zero MatchId selects Player. A null reference or
            // MatchId 0 selects Organizer.
            if (contentReference != null && contentReference.MatchId != 0)
                return ViewModeEnum.Player;
            else
                return ViewModeEnum.Organizer;
        }
        #region IBinarySerialize Members
        public string Serialize()
        {
            MemoryStream byteStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(byteStream);

            SerializeBinaryTo(writer);
            byteStream.Flush();

            return Convert.ToBase64String(byteStream.ToArray());
        }

        public bool Deserialize(string serializedApplicationMode)
        {
            try {
                byte[] bytes = Convert.FromBase64String(serializedApplicationMode);
                MemoryStream byteStream = new MemoryStream(bytes, 0, bytes.Length);
                BinaryReader reader = new BinaryReader(byteStream);

                DeserializeBinaryFrom(reader);
                return true;
            }
            catch (Exception)
            {
                // Restores the defaults because DeserializeBinaryFrom may already have overwritten
                // ViewMode before the read failed.
                InitDefaultValues();
                return false;
            }
        }

        public void SerializeBinaryTo(BinaryWriter writer)
        {
            const byte version = 1;
            // Layout: version byte 1, a view mode byte, then an edit mode byte where 0 means none.
            writer.Write(version);

            writer.Write((byte)ViewMode);
            if (EditMode != null)
                writer.Write((byte)EditMode.Value);
            else
                writer.Write((byte)0);
        }

        public void DeserializeBinaryFrom(BinaryReader reader)
        {
            byte version = reader.ReadByte();

            ViewMode = (ViewModeEnum)reader.ReadByte();
            byte editModeEnumAsByte = reader.ReadByte();
            // Byte 0 maps back to null, matching the write side. For example, the bytes 1, 2, 2
            // decode as Player view with Edit_Manage.
            EditMode = (editModeEnumAsByte == 0) ? null : (EditModeEnum?)editModeEnumAsByte;
        }
        #endregion

        #region IContextBase Members
        public bool ReferToSameContext(IContextBase context)
        {
            ApplicationMode contextAsApplicationMode = context as ApplicationMode;
            if (contextAsApplicationMode == null)
                return false;

            // This is a nullable comparison: two null edit modes are equal, while null against any
            // value is not.
            return (ViewMode == contextAsApplicationMode.ViewMode &&
                EditMode == contextAsApplicationMode.EditMode);
        }
        #endregion
    }
}
