/*
 * Decodes compound RTCP packets one at a time and builds the report packets a stream sends. Decode
 * keeps a reference to the buffer it was given and a read offset into it. Each call returns the
 * next packet, and later calls with null carry on from that offset. This goes on until the data
 * runs out or a header does not fit, and then the buffer is released. Encode does not touch that
 * state. It reads only TransportType and InterleavedChannel, to decide whether to put the
 * four-byte interleaved frame header in front. Dispose drops any buffer still held.
 */
using System;
using VAST.Common;
using VAST.Media;

namespace VAST.RTP
{
    /// <summary>
    /// Splits received compound RTCP packets and writes the reports a stream sends. Decode keeps
    /// the rest of a compound packet, so later calls with null return the packets that follow.
    /// </summary>
    internal class RtcpParser : IDisposable
    {
        /// <summary>
        /// The compound packet still being read. Decode takes it with AddRef, and release() gives
        /// it back.
        /// </summary>
        private PacketBuffer pending;
        /// <summary>
        /// Byte index of the next RTCP header inside pending.
        /// </summary>
        private int offset;

        public RtpTransportType TransportType { get; set; }

        /// <summary>
        /// The channel byte of the interleaved frame header, read only when TransportType is
        /// TcpInterleaved.
        /// </summary>
        public int InterleavedChannel { get; set; }

        /// <summary>
        /// Pass a new buffer to start over, or null to read on from the held one. Returns null once
        /// everything is read or a header is invalid.
        /// </summary>
        public RtcpPacket Decode(PacketBuffer buffer)
        {
            if (buffer != null)
            {
                // A new buffer replaces any unfinished one, so the earlier reference is given back
                // before this one is taken.
                release();
                buffer.AddRef();
                pending = buffer;
                offset = buffer.Position;
            }
            if (pending == null)
            {
                return null;
            }

            byte[] b = pending.Buffer;
            // Each pass either returns a packet or breaks, so every call yields at most one
            // packet.
            while (offset + 4 <= pending.ActualSize)
            {
                int start = offset;
                // The RTCP length field counts 32-bit words minus one. A field of 6 gives (6 + 1)
                // * 4 = 28 bytes, a sender report without report blocks.
                int length = (((b[start + 2] << 8) | b[start + 3]) + 1) * 4;
                offset += length;
                // The top two bits must hold version 2, and the whole packet must lie within the
                // data. Otherwise the rest of the buffer is dropped.
                if ((b[start] >> 6) != 2 || start + length > pending.ActualSize)
                {
                    break;
                }

                RtcpPacketType type = (RtcpPacketType)b[start + 1];
                // A packet shorter than 8 bytes has no SSRC word, so 0 is reported.
                uint ssrc = length >= 8 ? readUInt32(b, start + 4) : 0;
                // The sender info needs 28 bytes: header, SSRC, 64-bit NTP time, RTP time, packet
                // count and octet count.
                if (type == RtcpPacketType.RtcpPacketTypeSR && length >= 28)
                {
                    return new RtcpPacketSR()
                    {
                        PacketType = type,
                        Ssrc = ssrc,
                        NtpTimestamp = ((ulong)readUInt32(b, start + 8) << 32) | readUInt32(b, start + 12),
                        RtpTimestamp = readUInt32(b, start + 16),
                        PacketCount = readUInt32(b, start + 20),
                        OctetCount = readUInt32(b, start + 24)
                    };
                }
                return new RtcpPacket() { PacketType = type, Ssrc = ssrc };
            }

            // Nothing readable is left, so the buffer is released and the next call with null
            // returns null at once.
            release();
            return null;
        }

        /// <summary>
        /// A receiver report (or a sender report if packets were sent) with a CNAME, and a BYE if
        /// asked, framed for the stream's transport. The caller owns the buffer.
        /// </summary>
        public PacketBuffer Encode(uint ssrc, string cname, bool sender, ulong ntpTimestamp, long rtpTimestamp, long packetCount, long octetCount, bool bye)
        {
            byte[] name = System.Text.Encoding.ASCII.GetBytes(cname);
            // The SDES chunk is 10 bytes (header, SSRC, item type and item length) plus the name,
            // rounded up to whole words. A 4-byte CNAME gives (10 + 4 + 3) / 4 * 4 = 16, which
            // leaves two zero bytes after the name.
            int sdesLength = (10 + name.Length + 3) / 4 * 4;
            // The fixed 64 bytes cover the rest at its largest: 4 bytes of framing, a 28-byte SR
            // and an 8-byte BYE.
            PacketBuffer output = MediaGlobal.LockBuffer(64 + sdesLength);
            byte[] b = output.Buffer;
            // Leaves room for the '$', channel and length header, which is filled in last once the
            // total is known.
            int p = TransportType == RtpTransportType.TcpInterleaved ? 4 : 0;
            int start = p;

            // SR or RR without report blocks
            int reportLength = sender ? 28 : 8;
            // Version 2, no padding, report count 0.
            b[p] = 0x80;
            b[p + 1] = (byte)(sender ? RtcpPacketType.RtcpPacketTypeSR : RtcpPacketType.RtcpPacketTypeRR);
            // Length in words minus one: 6 for a sender report, 1 for a receiver report.
            writeUInt16(b, p + 2, reportLength / 4 - 1);
            writeUInt32(b, p + 4, ssrc);
            if (sender)
            {
                writeUInt32(b, p + 8, (uint)(ntpTimestamp >> 32));
                writeUInt32(b, p + 12, (uint)ntpTimestamp);
                writeUInt32(b, p + 16, (uint)rtpTimestamp);
                writeUInt32(b, p + 20, (uint)packetCount);
                writeUInt32(b, p + 24, (uint)octetCount);
            }
            p += reportLength;

            // SDES with one chunk holding the CNAME, padded to 32 bits
            Array.Clear(b, p, sdesLength);
            // Version 2 with a source count of 1.
            b[p] = 0x81;
            b[p + 1] = (byte)RtcpPacketType.RtcpPacketTypeSDES;
            writeUInt16(b, p + 2, sdesLength / 4 - 1);
            writeUInt32(b, p + 4, ssrc);
            // Item type 1 is CNAME.
            b[p + 8] = 1;
            b[p + 9] = (byte)name.Length;
            Array.Copy(name, 0, b, p + 10, name.Length);
            p += sdesLength;

            if (bye)
            {
                b[p] = 0x81;
                b[p + 1] = (byte)RtcpPacketType.RtcpPacketTypeBYE;
                // One word follows the header: the single SSRC that is leaving.
                writeUInt16(b, p + 2, 1);
                writeUInt32(b, p + 4, ssrc);
                p += 8;
            }

            if (TransportType == RtpTransportType.TcpInterleaved)
            {
                b[0] = (byte)'$';
                b[1] = (byte)InterleavedChannel;
                // The interleaved length counts only the RTCP bytes, not the four-byte frame
                // header.
                writeUInt16(b, 2, p - start);
            }
            // ActualSize includes the frame header when there is one.
            output.ActualSize = p;
            return output;
        }

        public void Dispose()
        {
            release();
        }

        private void release()
        {
            if (pending != null)
            {
                pending.Release();
                pending = null;
            }
        }

        private static uint readUInt32(byte[] b, int i)
        {
            return (uint)((b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]);
        }

        private static void writeUInt16(byte[] b, int i, int value)
        {
            b[i] = (byte)(value >> 8);
            b[i + 1] = (byte)value;
        }

        private static void writeUInt32(byte[] b, int i, uint value)
        {
            b[i] = (byte)(value >> 24);
            b[i + 1] = (byte)(value >> 16);
            b[i + 2] = (byte)(value >> 8);
            b[i + 3] = (byte)value;
        }
    }
}
