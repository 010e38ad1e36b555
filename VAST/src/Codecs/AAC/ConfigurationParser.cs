/*
 * Converts AAC stream settings between a MediaType and two binary forms: the two-byte codec
 * private data and the seven-byte ADTS frame header. A static constructor builds reverse lookups
 * from the fixed tables. GenerateCodecPrivateData and AdtsGenerateHeader use them to turn a sample
 * rate into its 4-bit index and a channel configuration into a channel count. Parse reads existing
 * private data into instance properties, and ConvertCodecPrivateData trims longer private data
 * down to its tail. The Adts methods find sync words, read header fields into a MediaType and
 * strip headers from packets.
 */
using System;
using System.Collections;
using VAST.Common;
using VAST.Platform;

namespace VAST.Codecs.AAC
{
    public class ConfigurationParser
    {
        /// <summary>
        /// The second byte is compared only in its top nibble, because the low four bits of that
        /// header byte carry id, layer and protection fields.
        /// </summary>
        public static readonly int[] AdtsSyncWord = new int[] { 0xFF, 0xF0 };

        // ref. https://github.com/intel/libyami-utils/blob/master/aacparser/aac_header.c#L43
        private static readonly int[] AacSamplingRate = new int[]
        {
            96000, 88200, 64000, 48000, 44100, 32000, 24000, 22050,
            16000, 12000, 11025, 8000, 7350, 0, 0, 0,
        };

        // ref. https://github.com/intel/libyami-utils/blob/master/aacparser/aac_header.c#L44
        private static readonly int[] AacChannels = new int[]
        {
            0, 1, 2, 3, 4, 5, 6, 8, 0, 0, 0, 0, 0, 0, 0, 0,
        };

        // ref. https://github.com/intel/libyami-utils/blob/master/aacparser/aac_header.c#L267
        private static readonly int[] AacChannelLayouts = new int[]
        {
            0, 1, 2, 3, 4, 5, 6, 0, 7,
        };

        // ref. https://github.com/intel/libyami-utils/blob/master/aacparser/aac_header.c#L50
        public static readonly int[] AacFrameDurations = new int[]
        {
            480, 512, 960, 1024,
        };

        /// <summary>
        /// Maps each nonzero sample rate to its position in AacSamplingRate, which is the 4-bit
        /// sampling_frequency_index; for example 44100 maps to 4.
        /// </summary>
        private static Hashtable sampleRate2Code;
        /// <summary>
        /// Reverses AacChannelLayouts: the key is a channel configuration and the value is a
        /// channel count, so configuration 7 maps to 8 channels and configuration 0 has no entry.
        /// </summary>
        private static Hashtable channelConfig2Channels;

        static ConfigurationParser()
        {
            sampleRate2Code = new Hashtable();
            channelConfig2Channels = new Hashtable();
            for (int i = 0; i < AacSamplingRate.Length; i++)
            {
                // Zero entries are skipped because several would repeat the same key, which
                // Hashtable.Add rejects.
                if (AacSamplingRate[i] != 0)
                {
                    sampleRate2Code.Add(AacSamplingRate[i], i);
                }
            }
            for (int i = 0; i < AacChannelLayouts.Length; i++)
            {
                if (AacChannelLayouts[i] != 0)
                {
                    channelConfig2Channels.Add(AacChannelLayouts[i], i);
                }
            }
        }

        #region Properties

        public int SampleRate { get; private set; }

        public int Channels { get; private set; }

        #endregion Properties

        #region Methods

        public bool Parse(byte[] buffer)
        {
            return Parse(buffer, 0, buffer.Length);
        }

        public bool Parse(byte[] buffer, int offset, int length)
        {
            if (length < 2) return false;

            int aacSamplingFreqIdx; // 4 bits
            int channelConfig; // 4 bits

            // The first five bits (object type) are not read. The frequency index spans the low
            // three bits of byte 0 and the top bit of byte 1, and the channel configuration is
            // bits 6 to 3 of byte 1. Example: 0x12 0x10 gives index 4 (44100) and configuration 2.
            aacSamplingFreqIdx = ((buffer[offset] & 0x07) << 1) | ((buffer[offset + 1] & 0x80) >> 7);
            channelConfig = (buffer[offset + 1] & 0x78) >> 3;
            object channels = channelConfig2Channels[channelConfig];
            // Configurations 0 and 8 to 15 have no entry and fail before any property is set, so
            // SampleRate and Channels change together or not at all.
            if (channels == null) return false;
            SampleRate = AacSamplingRate[aacSamplingFreqIdx];
            Channels = (int)channels;
            return true;
        }

        #endregion Methods

        #region Static Methods

        public static void GenerateCodecPrivateData(MediaType mt)
        {
            // Zero is treated as unset and becomes object type 2, AAC LC.
            if (mt.ProfileLevel == 0)
            {
                mt.ProfileLevel = 2;
            }
            // Only channel counts 0 to 8 can index the table; larger counts keep layout 0.
            if (mt.ChannelLayout == 0 && mt.Channels < AacChannelLayouts.Length)
            {
                mt.ChannelLayout = (ulong)AacChannelLayouts[mt.Channels];
            }
            // Thirteen bits go into two zeroed bytes, leaving the last three bits 0; profile 2,
            // 48000 Hz and layout 2 yield 0x11 0x90. The sample rate must be a nonzero
            // AacSamplingRate entry, since a missing key returns null and the unboxing cast then
            // throws.
            mt.CodecPrivateData = new byte[2];
            PacketBuffer packet = Resolver.Current.CreatePacketBuffer(mt.CodecPrivateData);
            packet.ActualSize = mt.CodecPrivateData.Length;
            using (EndianBinaryWriter bw = new EndianBinaryWriter(new PacketBufferStream(packet)))
            {
                bw.WriteBits(mt.ProfileLevel, 5);
                bw.WriteBits((int)sampleRate2Code[mt.SampleRate], 4);
                bw.WriteBits(mt.ChannelLayout, 4);
            }
        }

        public static void ConvertCodecPrivateData(MediaType mt)
        {
            if (mt.CodecPrivateData == null)
            {
                return;
            }
            // Data shorter than two bytes cannot hold a configuration and is discarded; lengths 2
            // to 13 pass through unchanged.
            if (mt.CodecPrivateData.Length < 2)
            {
                mt.CodecPrivateData = null;
                return;
            }
            // From 14 bytes up, the first 12 bytes are dropped, so a 14-byte block becomes its
            // last 2 bytes.
            if (mt.CodecPrivateData.Length >= 14)
            {
                byte[] codecPrivateData = new Byte[mt.CodecPrivateData.Length - 12];
                Array.Copy(mt.CodecPrivateData, 12, codecPrivateData, 0, mt.CodecPrivateData.Length - 12);
                mt.CodecPrivateData = codecPrivateData;
            }
        }

        public static byte[] AdtsGenerateHeader(MediaType mt)
        {
            byte[] buffer = new byte[7]; // ADTS without CRC
            PacketBuffer packet = Resolver.Current.CreatePacketBuffer(buffer);
            packet.ActualSize = packet.Size;
            using (EndianBinaryWriter bw = new EndianBinaryWriter(new PacketBufferStream(packet)))
            {
                bw.Write(0xFFF1, 2); // syncword=12 bits, id=0, layer=0, protection absence=1
                // The ADTS profile field is object type minus one, taken from the top five bits of
                // the first private-data byte; first byte 0x12 gives type 2 and profile 1, and no
                // private data gives 0.
                int profileLevel = mt.CodecPrivateData != null ? ((mt.CodecPrivateData[0] & 0xF8) >> 3) - 1 : 0;
                bw.WriteBits(profileLevel, 2); // profile (audio object type - 1)
                bw.WriteBits((int)sampleRate2Code[mt.SampleRate], 4); // sampling_frequency_index

                bw.WriteBits(0, 1); // private_bit
                int channelLayout = (int)mt.ChannelLayout;
                // An unset layout is looked up by channel count, for 0 through 8 channels.
                if (channelLayout == 0 && mt.Channels <= 8)
                {
                    channelLayout = AacChannelLayouts[mt.Channels];
                }
                bw.WriteBits(channelLayout, 3); // channel_configuration

                bw.WriteBits(0, 1); // original_copy
                bw.WriteBits(0, 1); // home

                // These are not AAC-specific. Sort of a frame header extension.
                bw.WriteBits(0, 1); // copyright_identification_bit
                bw.WriteBits(0, 1); // copyright_identification_start
                // The header is built without a frame, so frame_length is written as 0.
                bw.WriteBits(0, 13); // frame_length
                bw.WriteBits(0x7ff, 11); // adts_buffer_fullness

                // 0                    one raw_data_block
                // 1                    two raw data_blocks
                // 2                    three raw data_blocks
                // 3                    four raw data_blocks
                bw.WriteBits(0, 2); // number_of_raw_data_blocks_in_frame
            }
            return buffer;
        }

        /// <summary>
        /// Scans forward for 0xFF followed by a byte whose top nibble is 0xF, testing only while
        /// two bytes fit within ActualSize, and returns that index or -1.
        /// </summary>
        public static int AdtsFindSync(PacketBuffer buffer, int startPosition)
        {
            int index = startPosition;
            while (index + 2 <= buffer.ActualSize)
            {
                if ((buffer.Buffer[index] & 0xFF) != AdtsSyncWord[0] ||
                    (buffer.Buffer[index + 1] & 0xF0) != AdtsSyncWord[1])
                {
                    index++;
                    continue;
                }

                return index;
            }
            return -1;
        }

        /// <summary>
        /// Same scan over a raw array bounded by offset and length; the returned index counts from
        /// the start of the array, not from offset.
        /// </summary>
        public static int AdtsFindSync(byte[] buffer, int offset, int length)
        {
            int index = offset;
            int limit = offset + length;
            while (index + 2 <= limit)
            {
                if ((buffer[index] & 0xFF) != AdtsSyncWord[0] ||
                    (buffer[index + 1] & 0xF0) != AdtsSyncWord[1])
                {
                    index++;
                    continue;
                }

                return index;
            }
            return -1;
        }

        public static void AdtsReadMediaType(PacketBuffer buffer, MediaType mt)
        {
            using (EndianBinaryReader br = new EndianBinaryReader(new PacketBufferStream(buffer)))
            {
                // Fifteen bits cover the 12-bit sync word, 1-bit id and 2-bit layer.
                br.SeekBits(15, System.IO.SeekOrigin.Current); // Skip syncword, id and layer
                bool crcPresent = (br.ReadBits(1) == 0);
                // Adding one turns the 2-bit profile back into the object type that
                // GenerateCodecPrivateData stores in ProfileLevel.
                int profileLevel = (int)br.ReadBits(2) + 1;
                mt.ProfileLevel = profileLevel;

                int aacSamplingFreqIdx = (int)br.ReadBits(4);
                mt.SampleRate = AacSamplingRate[aacSamplingFreqIdx];
                br.SeekBits(1, System.IO.SeekOrigin.Current); // Skip private_bit

                mt.ChannelLayout = br.ReadBits(3);
                // AacChannels maps configuration to count, so configuration 7 gives 8 channels.
                mt.Channels = AacChannels[(int)mt.ChannelLayout];
            }
        }

        public static void AdtsRemoveHeader(PacketBuffer inputPacket, ref PacketBuffer outputPacket)
        {
            // Remove ADTS header if found
            if (inputPacket.ActualSize > 7 && (inputPacket.Buffer[0] == AdtsSyncWord[0]) && (inputPacket.Buffer[1] & 0xF0) == AdtsSyncWord[1])
            {
                // protection_absent is bit 0 of byte 1: when set the header is 7 bytes, and when
                // clear two CRC bytes follow, making 9.
                int headerSize = (inputPacket.Buffer[1] & 0x01) != 0x00 ? 7 : 9; // CRC protection
                // The payload goes into a new buffer of the remaining size with the input's
                // attributes; Position and ActualSize are reset before Append writes the bytes.
                outputPacket = Media.MediaGlobal.LockBuffer(inputPacket.ActualSize - headerSize);
                inputPacket.CopyAttributes(outputPacket);
                outputPacket.Position = 0;
                outputPacket.ActualSize = 0;
                outputPacket.Append(inputPacket.Buffer, headerSize, inputPacket.ActualSize - headerSize);
            }
            else
            {
                // The input is handed back as the output with an added reference, so outputPacket
                // carries its own reference in both branches.
                outputPacket = inputPacket;
                outputPacket.AddRef();
            }
        }

        #endregion Static Methods
    }
}
