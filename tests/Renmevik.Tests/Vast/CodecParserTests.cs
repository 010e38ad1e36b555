/*
 * Checks the VAST H.264, H.265 and AAC configuration parsers and the bit reader against fixed
 * parameter sets. The H.264 tests feed the SPS and PPS either wrapped by AnnexB or as a
 * configuration record from GenerateCodecPrivateData, and expect the same results either way. The
 * AAC tests parse AudioSpecificConfig bytes, and they also write an ADTS header and read it back.
 */
using System;
using VAST.Common;
using VAST.Platform;
using Xunit;
using AacParser = VAST.Codecs.AAC.ConfigurationParser;
using H264Parser = VAST.Codecs.H264.ConfigurationParser;
using H265Parser = VAST.Codecs.H265.ConfigurationParser;

namespace Renmevik.Tests.Vast
{
    public class CodecParserTests
    {
        // SPS/PPS from x264: 160x120 baseline at 25 fps (with an emulation prevention byte),
        // and 1920x1080 high profile at 30 fps (coded 1088 high, cropped by 8).
        static readonly byte[] SmallSps = Hex("6742c00bd902847e5c0440000003004000000c83c50a92");
        static readonly byte[] SmallPps = Hex("68cb83cb20");
        static readonly byte[] HdSps = Hex("67640028acd940780227e5c044000003000400000300f03c60c658");
        static readonly byte[] HdPps = Hex("68ebe3cb22c0");

        /// <summary>
        /// Convert.FromHexString throws on an odd length or on characters that are not hex digits.
        /// </summary>
        static byte[] Hex(string s) => Convert.FromHexString(s);

        /// <summary>
        /// Prefixes each NAL unit with the four-byte start code 0 0 0 1, in the order given.
        /// </summary>
        static byte[] AnnexB(params byte[][] nals)
        {
            var result = new System.Collections.Generic.List<byte>();
            foreach (var nal in nals)
            {
                result.AddRange(new byte[] { 0, 0, 0, 1 });
                result.AddRange(nal);
            }
            return result.ToArray();
        }

        [Theory]
        [InlineData(false, 160, 120, 66, 11, 25)]
        [InlineData(true, 1920, 1080, 100, 40, 30)]
        public void SpsGivesSizeProfileLevelAndFrameRate(bool hd, int width, int height, int profile, int level, int fps)
        {
            var parser = new H264Parser();
            // A negative return counts as failure; zero or more counts as success.
            Assert.True(parser.Parse(AnnexB(hd ? HdSps : SmallSps, hd ? HdPps : SmallPps)) >= 0);
            Assert.Equal(width, parser.Width);
            Assert.Equal(height, parser.Height);
            Assert.Equal(profile, parser.Profile);
            Assert.Equal(level, parser.Level);
            // The frame rate is a fraction, so its integer quotient is compared.
            Assert.Equal(fps, parser.FrameRate.Num / parser.FrameRate.Den);
        }

        [Fact]
        public void AvcConfigurationRecordCarriesTheSameParameterSets()
        {
            var mt = new MediaType();
            H264Parser.GenerateCodecPrivateData(mt, HdSps, HdPps);
            // The record begins with version 1, followed by the SPS's profile, compatibility and
            // level bytes.
            Assert.Equal(new byte[] { 0x01, 0x64, 0x00, 0x28 }, mt.CodecPrivateData[0..4]);

            Assert.True(H264Parser.FindSpsPps(mt.CodecPrivateData, out byte[] sps, out byte[] pps));
            Assert.Equal(HdSps, sps);
            Assert.Equal(HdPps, pps);

            var parser = new H264Parser();
            // The parser also accepts the record itself, not only Annex B input.
            Assert.True(parser.Parse(mt.CodecPrivateData) >= 0);
            Assert.Equal(1080, parser.Height);
        }

        [Fact]
        public void AnnexBAndLengthPrefixedBitstreamsConvertBothWays()
        {
            byte[] slice = Hex("65888400ff");
            byte[] annexB = AnnexB(SmallSps, SmallPps, slice);

            PacketBuffer avc = Resolver.Current.CreatePacketBuffer(new byte[256]);
            // Starts empty, so the size below counts only what the conversion writes.
            avc.ActualSize = 0;
            H264Parser.ConvertToAvcBitstream(annexB, 0, annexB.Length, avc);
            // Each four-byte start code is replaced by a four-byte length, so the output is the
            // same size as the Annex B input.
            Assert.Equal(3 * 4 + SmallSps.Length + SmallPps.Length + slice.Length, avc.ActualSize);
            // The first NAL unit, the small SPS, gets its length as a big-endian 32-bit prefix.
            Assert.Equal(new byte[] { 0, 0, 0, (byte)SmallSps.Length }, avc.Buffer[0..4]);

            PacketBuffer back = Resolver.Current.CreatePacketBuffer(new byte[256]);
            H264Parser.ConvertToAnnexBBitstream(avc, back, 4);
            // Converting back must reproduce the Annex B bytes exactly.
            Assert.Equal(annexB, back.Buffer[0..back.ActualSize]);
        }

        [Fact]
        public void ReorderingDepthOfALevelMissingFromTheTableIsNoCrash()
        {
            // Baseline 160x128 at level_idc 9 (level 1b), without VUI.
            var parser = new H264Parser();
            Assert.True(parser.Parse(AnnexB(Hex("6742e009da0a1190"), SmallPps)) >= 0);
            // Only a depth within 0 to 16 is required, not a particular value.
            Assert.InRange(parser.ReorderingQueueDepth, 0, 16);
        }

        [Fact]
        public void HevcConfigurationRecordTakesProfileTierLevelFromTheVps()
        {
            // VPS/SPS/PPS from x265 (Main, level 3); the VPS profile data carries emulation prevention bytes.
            var mt = new MediaType();
            H265Parser.GenerateHevcCodecPrivateData(mt, Hex("40010c01ffff0408000003009e0800000300001e959809"),
                Hex("4201010408000003009e0800000300001e9002840f2cb2b349265780b7020200040000030004000003006420"),
                Hex("4401c172860c4624"));
            // The 13 bytes split into the version, a profile byte, four compatibility bytes, six
            // constraint bytes and the level. The constraint bytes appear here without the
            // emulation prevention bytes that the VPS carries.
            Assert.Equal(Hex("01" + "04" + "08000000" + "9e0800000000" + "1e"), mt.CodecPrivateData[0..13]);
        }

        [Theory]
        [InlineData(new byte[] { 0x12, 0x10 }, 44100, 2)]
        [InlineData(new byte[] { 0x11, 0x88 }, 48000, 1)]
        [InlineData(new byte[] { 0x13, 0x08 }, 24000, 1)]
        [InlineData(new byte[] { 0x11, 0xB8 }, 48000, 8)]
        public void AudioSpecificConfigGivesRateAndChannels(byte[] config, int rate, int channels)
        {
            var parser = new AacParser();
            Assert.True(parser.Parse(config));
            Assert.Equal(rate, parser.SampleRate);
            Assert.Equal(channels, parser.Channels);
        }

        [Fact]
        public void AudioSpecificConfigWithoutChannelLayoutIsRejected()
        {
            Assert.False(new AacParser().Parse(new byte[] { 0x12, 0x00 }));
        }

        [Fact]
        public void AacConfigAndAdtsHeaderAreWrittenAndReadBack()
        {
            var mt = new MediaType() { SampleRate = 48000, Channels = 2 };
            AacParser.GenerateCodecPrivateData(mt);
            Assert.Equal(new byte[] { 0x11, 0x90 }, mt.CodecPrivateData);

            byte[] header = AacParser.AdtsGenerateHeader(mt);
            Assert.Equal(new byte[] { 0xFF, 0xF1, 0x4C, 0x80, 0x00, 0x1F, 0xFC }, header);

            var read = new MediaType();
            AacParser.AdtsReadMediaType(Resolver.Current.CreatePacketBuffer(header), read);
            Assert.Equal(48000, read.SampleRate);
            Assert.Equal(2, read.Channels);
            Assert.Equal(2, read.ProfileLevel);
        }

        [Fact]
        public void ExpGolombCodesAndBitPositionsAreRead()
        {
            // ue: 1 -> 0, 010 -> 1, 011 -> 2, 00100 -> 3; se: 00101 -> -2; then 3 plain bits 101
            var reader = new EndianBinaryReader(new System.IO.MemoryStream(new byte[] { 0b1010_0110, 0b0100_0010, 0b1101_0000 }));
            Assert.Equal(0u, reader.ReadExpGolomb());
            Assert.Equal(1u, reader.ReadExpGolomb());
            Assert.Equal(2u, reader.ReadExpGolomb());
            Assert.Equal(3u, reader.ReadExpGolomb());
            Assert.Equal(-2, reader.ReadSignedExpGolomb());
            // The five codes take 1 + 3 + 3 + 5 + 5 = 17 bits, so the position is 17 just before
            // the plain bits.
            Assert.Equal(17, reader.FullBitPosition);
            // The three bits after position 17 are read as an unsigned number.
            Assert.Equal(0b101ul, reader.ReadBits(3));
        }
    }
}
