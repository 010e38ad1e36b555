/*
 * Tests that H.264 frames survive a round trip through a sending and a receiving RTP packetizer.
 * AccessUnits cuts the test clip into frames, and Pair builds both packetizers from an SDP
 * description of the first frame. Encode drains every RTP packet the sender produces for one
 * frame, and Decode feeds packets to the receiver and drains every frame it completes. Nals then
 * compares payloads NAL by NAL, so differences in start-code form between input and output do not
 * matter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VAST.Common;
using VAST.Media;
using VAST.RTP;
using Xunit;
using H264Parser = VAST.Codecs.H264.ConfigurationParser;

namespace Renmevik.Tests.Vast
{
    public class RtpH264PacketizerTests
    {
        /// <summary>
        /// The access units (frames) of the x264 test clip: NAL units up to each next slice.
        /// </summary>
        internal static List<byte[]> AccessUnits()
        {
            byte[] clip = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Vast", "Data", "testsrc-160x120.264"));
            var units = new List<byte[]>();
            int start = 0, position = 0, codeSize;
            bool haveSlice = false;
            // FindNextStartCode returns the offset of the next Annex B start code, or a negative
            // value when there is none; codeSize receives the start code's length, so position +
            // codeSize is the NAL header byte.
            while ((position = H264Parser.FindNextStartCode(clip, position, clip.Length - position, out codeSize)) >= 0)
            {
                // The low five bits of the NAL header are nal_unit_type: 1 is a non-IDR slice, 5
                // an IDR slice and 6 SEI.
                int type = clip[position + codeSize] & 0x1F;
                bool isSlice = type == 1 || type == 5;
                // A unit closes at a second slice, or at any non-SEI NAL after a slice. Trailing
                // SEI stays with the current frame, and for SPS PPS IDR SPS the cut falls before
                // the second SPS; each slice therefore counts as one frame.
                if ((isSlice && haveSlice) || (!isSlice && haveSlice && type != 6))
                {
                    units.Add(clip[start..position]);
                    start = position;
                    haveSlice = false;
                }
                haveSlice |= isSlice;
                // Stepping past the start code stops the same code being found again.
                position += codeSize;
            }
            // The last unit runs to the end of the clip; a clip without start codes becomes one
            // unit.
            units.Add(clip[start..]);
            return units;
        }

        /// <summary>
        /// Returns the NAL payloads in the first length bytes without their start codes, so 3- and
        /// 4-byte start codes compare equal.
        /// </summary>
        static List<byte[]> Nals(byte[] data, int length)
        {
            var nals = new List<byte[]>();
            int position = 0, codeSize;
            // All start codes are found first because each NAL ends where the next one begins.
            var starts = new List<(int, int)>();
            while ((position = H264Parser.FindNextStartCode(data, position, length - position, out codeSize)) >= 0)
            {
                starts.Add((position, codeSize));
                position += codeSize;
            }
            for (int i = 0; i < starts.Count; i++)
            {
                int from = starts[i].Item1 + starts[i].Item2;
                int to = i + 1 < starts.Count ? starts[i + 1].Item1 : length;
                nals.Add(data[from..to]);
            }
            return nals;
        }

        /// <summary>
        /// The sender's settings start the 16-bit sequence counter six below its wrap point, so a
        /// couple of frames are enough to cross it.
        /// </summary>
        static (IRtpPacketizer sender, IRtpPacketizer receiver) Pair(byte[] firstUnit)
        {
            var mt = new MediaType() { ContentType = ContentType.Video, CodecId = Codec.H264, Bitrate = 300000 };
            // Codec private data comes from the first unit, which carries the parameter sets the
            // SDP describes.
            H264Parser.GenerateCodecPrivateData(mt, firstUnit);
            var sdp = new SdpMediaDescriptor(mt, 0, 96);
            MediaType described = sdp.ToMediaType();

            IRtpPacketizer sender = IRtpPacketizer.CreatePacketizer(Guid.Empty, 0, described, sdp);
            // With the output timescale equal to the described one, pts map one to one onto RTP
            // ticks: pts 3600 gives 1000 + 3600 = 4600.
            sender.OutputTimescale = described.Timescale;
            sender.StartTimestamp = 1000;
            sender.StartSequenceNo = 65530;
            sender.Ssrc = 0x1234;

            // The receiver is built only from what the SDP describes, like a client that has read
            // a DESCRIBE answer.
            IRtpPacketizer receiver = IRtpPacketizer.CreatePacketizer(Guid.Empty, 0, sdp.ToMediaType(), sdp);
            receiver.OutputTimescale = described.Timescale;
            return (sender, receiver);
        }

        static List<RtpPacket> Encode(IRtpPacketizer sender, byte[] unit, long pts)
        {
            PacketBuffer data = MediaGlobal.LockBuffer(unit.Length);
            data.Append(unit);
            // The unit's pts is passed as both pts and dts; the test's own reference is released
            // once Encode has run.
            sender.Encode(data, pts, pts);
            data.Release();
            var packets = new List<RtpPacket>();
            PacketBuffer packet;
            // Packets are drained until GetEncodedPacket returns null, and each is parsed before
            // its buffer is released.
            while ((packet = sender.GetEncodedPacket()) != null)
            {
                packets.Add(RtpPacket.Parse(packet));
                packet.Release();
            }
            return packets;
        }

        static List<PacketBuffer> Decode(IRtpPacketizer receiver, IEnumerable<RtpPacket> packets)
        {
            var frames = new List<PacketBuffer>();
            foreach (RtpPacket packet in packets)
            {
                // One packet may complete several frames; Decode(null) pulls the rest that are
                // ready until it returns null.
                PacketBuffer frame = receiver.Decode(packet);
                while (frame != null)
                {
                    frames.Add(frame);
                    frame = receiver.Decode(null);
                }
            }
            return frames;
        }

        [Fact]
        public void FramesGoThroughRtpAndComeBackWithTheirNalUnitsAndTimes()
        {
            List<byte[]> units = AccessUnits();
            var (sender, receiver) = Pair(units[0]);

            List<RtpPacket> key = Encode(sender, units[0], 0);
            List<RtpPacket> next = Encode(sender, units[1], 3600);

            // Parameter sets go together (STAP-A), the larger slice in fragments (FU-A); the
            // marker ends each frame and sequence numbers wrap at 16 bits.
            Assert.True(key.Count >= 2);
            Assert.Equal(24, NalUnitTypeOf(key[0]));
            Assert.True(key[^1].Marker);
            Assert.Equal(65530, key[0].SequenceNo);
            Assert.Equal(1000, key[0].Timestamp);
            Assert.Equal(4600, next[0].Timestamp);
            // For example, 3 key packets use 65530 to 65532 and next starts at 65533; with 6
            // packets it wraps to 0.
            Assert.Equal((65530 + key.Count) % 65536, next[0].SequenceNo);

            List<PacketBuffer> frames = Decode(receiver, key);
            frames.AddRange(Decode(receiver, next));
            Assert.Equal(2, frames.Count);

            Assert.True(frames[0].KeyFrame);
            Assert.False(frames[1].KeyFrame);
            // Only the spacing of the times is checked, and it must equal the 3600 between the
            // input pts.
            Assert.Equal(3600, frames[1].Pts - frames[0].Pts);
            Assert.Equal(Nals(units[0], units[0].Length), Nals(frames[0].Buffer, frames[0].ActualSize));
            Assert.Equal(Nals(units[1], units[1].Length), Nals(frames[1].Buffer, frames[1].ActualSize));
        }

        [Fact]
        public void LostFragmentDropsTheFrameUntilTheNextMarker()
        {
            List<byte[]> units = AccessUnits();
            var (sender, receiver) = Pair(units[0]);

            List<RtpPacket> key = Encode(sender, units[0], 0);
            List<RtpPacket> next = Encode(sender, units[1], 3600);
            List<RtpPacket> third = Encode(sender, units[2], 7200);
            // At least three packets are needed so that removing the second-to-last still leaves
            // the first packet and the marker packet.
            Assert.True(key.Count >= 3);

            // A middle packet is lost while the packet with the marker stays, so the receiver sees
            // the frame end incomplete.
            key.RemoveAt(key.Count - 2);
            Assert.Empty(Decode(receiver, key));
            List<PacketBuffer> frames = Decode(receiver, next);
            frames.AddRange(Decode(receiver, third));

            // The broken frame is not handed on; the frames after it come out whole.
            Assert.Equal(2, frames.Count);
            Assert.Equal(3600, frames[1].Pts - frames[0].Pts);
            Assert.Equal(Nals(units[1], units[1].Length), Nals(frames[0].Buffer, frames[0].ActualSize));
            Assert.Equal(Nals(units[2], units[2].Length), Nals(frames[1].Buffer, frames[1].ActualSize));
        }

        /// <summary>
        /// Reads the first payload byte's type field; for aggregated or fragmented packets this is
        /// the RTP packet type, such as 24 for STAP-A, not the carried NAL's type.
        /// </summary>
        static int NalUnitTypeOf(RtpPacket packet)
        {
            return packet.Payload.Buffer[packet.PayloadPosition] & 0x1F;
        }
    }
}
