using System;
using VAST.Common;
using VAST.Media;
using VAST.RTSP;

namespace VAST.RTP
{
    /// <summary>
    /// One RTP packet (RFC 3550). A received packet keeps the whole datagram in Payload, with
    /// PayloadPosition and PayloadLength marking the payload (Payload.Position is set to the
    /// payload start too). A packet to send points at the media data it carries and is written
    /// out with ToPacketBuffer.
    /// </summary>
    internal class RtpPacket : IDisposable
    {
        public const int HeaderSize = 12;

        public PacketBuffer Payload { get; set; }
        public int PayloadPosition { get; set; }
        public int PayloadLength { get; set; }
        public bool Marker { get; set; }
        public byte PayloadType { get; set; }
        public long SequenceNo { get; set; }
        public long Timestamp { get; set; }
        public uint Ssrc { get; set; }
        public bool Extension { get; set; }
        public RtpHeaderExtension InternalExtensions { get; set; }

        /// <summary>
        /// Reads the RTP header of a received datagram. Returns null if it is no valid RTP packet.
        /// The packet holds a reference to the buffer until disposed.
        /// </summary>
        public static RtpPacket Parse(PacketBuffer buffer)
        {
            byte[] b = buffer.Buffer;
            int size = buffer.ActualSize;
            if (size < HeaderSize || (b[0] >> 6) != 2)
            {
                return null;
            }

            bool padding = (b[0] & 0x20) != 0;
            bool extension = (b[0] & 0x10) != 0;
            int csrcCount = b[0] & 0x0F;
            int position = HeaderSize + csrcCount * 4;

            RtpPacket packet = new RtpPacket();
            packet.Marker = (b[1] & 0x80) != 0;
            packet.PayloadType = (byte)(b[1] & 0x7F);
            packet.SequenceNo = (b[2] << 8) | b[3];
            packet.Timestamp = ((long)b[4] << 24) | ((long)b[5] << 16) | ((long)b[6] << 8) | b[7];
            packet.Ssrc = (uint)((b[8] << 24) | (b[9] << 16) | (b[10] << 8) | b[11]);
            packet.Extension = extension;

            if (extension)
            {
                if (position + 4 > size)
                {
                    return null;
                }
                int profile = (b[position] << 8) | b[position + 1];
                int words = (b[position + 2] << 8) | b[position + 3];
                if (profile >> 8 == RtspGlobal.InternalExtensionMagicByte)
                {
                    packet.InternalExtensions = (RtpHeaderExtension)(profile & 0xFF);
                }
                position += 4 + words * 4;
            }

            int end = size;
            if (padding && size > position)
            {
                end -= b[size - 1];
            }
            if (position > end)
            {
                return null;
            }

            buffer.AddRef();
            buffer.ActualSize = end;
            buffer.Position = position;
            packet.Payload = buffer;
            packet.PayloadPosition = position;
            packet.PayloadLength = end - position;
            return packet;
        }

        /// <summary>
        /// Writes header and payload into a new buffer; the caller owns it.
        /// </summary>
        public PacketBuffer ToPacketBuffer()
        {
            int extensionSize = Extension ? 8 : 0;
            PacketBuffer output = MediaGlobal.LockBuffer(HeaderSize + extensionSize + PayloadLength);
            byte[] b = output.Buffer;

            b[0] = (byte)(0x80 | (Extension ? 0x10 : 0));
            b[1] = (byte)((Marker ? 0x80 : 0) | (PayloadType & 0x7F));
            b[2] = (byte)(SequenceNo >> 8);
            b[3] = (byte)SequenceNo;
            b[4] = (byte)(Timestamp >> 24);
            b[5] = (byte)(Timestamp >> 16);
            b[6] = (byte)(Timestamp >> 8);
            b[7] = (byte)Timestamp;
            b[8] = (byte)(Ssrc >> 24);
            b[9] = (byte)(Ssrc >> 16);
            b[10] = (byte)(Ssrc >> 8);
            b[11] = (byte)Ssrc;
            output.ActualSize = HeaderSize;

            if (Extension)
            {
                // One 32-bit word: the CRC-32 of the payload.
                uint crc = (InternalExtensions & RtpHeaderExtension.Crc32) != 0 && Payload != null ?
                    crc32(Payload.Buffer, PayloadPosition, PayloadLength) : 0;
                b[12] = RtspGlobal.InternalExtensionMagicByte;
                b[13] = (byte)InternalExtensions;
                b[14] = 0;
                b[15] = 1;
                b[16] = (byte)(crc >> 24);
                b[17] = (byte)(crc >> 16);
                b[18] = (byte)(crc >> 8);
                b[19] = (byte)crc;
                output.ActualSize += extensionSize;
            }

            if (Payload != null && PayloadLength > 0)
            {
                output.Append(Payload.Buffer, PayloadPosition, PayloadLength);
            }
            return output;
        }

        /// <summary>
        /// Resets the header fields; the payload reference is left to the caller.
        /// </summary>
        public void Clear()
        {
            PayloadPosition = 0;
            PayloadLength = 0;
            Marker = false;
            PayloadType = 0;
            SequenceNo = 0;
            Timestamp = 0;
            Ssrc = 0;
            Extension = false;
            InternalExtensions = RtpHeaderExtension.None;
        }

        public void Dispose()
        {
            if (Payload != null)
            {
                Payload.Release();
                Payload = null;
            }
        }

        private static uint crc32(byte[] data, int offset, int length)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
