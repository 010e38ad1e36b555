/*
 * Parses H.264 sequence and picture parameter sets, and converts streams and codec private data
 * between the Annex B start-code framing and the AVCC length-prefixed framing. An instance keeps
 * the last parsed Sps and Pps in fields. Parse or ParseSps must succeed before the Width, Height,
 * FrameRate, ProfileLevel, AspectRatio, Bitrate and reordering members read them, and ParsePps
 * needs that SPS when the PPS carries scaling matrices. Each parse first strips
 * emulation-prevention bytes into a separate RBSP array, then reads syntax elements bit by bit
 * through EndianBinaryReader; a failure is logged and yields null. The static helpers find start
 * codes and NAL units, build AVCC or Annex B codec private data from the first SPS and PPS,
 * rewrite packet payloads between the two framings (optionally encrypting or decrypting slice
 * payloads) and classify frames as keyframes or clean points.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using VAST.Common;

//-V:VuiParameters:1092

namespace VAST.Codecs.H264
{
    public class ConfigurationParser
    {
        /// <summary>
        /// Horizontal chroma subsampling factor, indexed by ChromaArrayType 0..3 (monochrome,
        /// 4:2:0, 4:2:2, 4:4:4). getCropUnitX uses it to turn crop offsets into luma samples.
        /// </summary>
        private static readonly int[] Avc_SubWidthC = { 1, 2, 2, 1 };
        /// <summary>
        /// Vertical chroma subsampling factor, same index as Avc_SubWidthC. Only 4:2:0 (index 1)
        /// halves vertically, so it alone yields 2.
        /// </summary>
        private static readonly int[] Avc_SubHeightC = { 1, 2, 1, 1 };

        /// <summary>
        /// Maximum decoded picture buffer size in macroblocks, keyed by level_idc (ten times the
        /// level, so 31 means level 3.1). It is filled once by the static constructor and read only
        /// by TryGetReorderingQueueDepth when the VUI does not signal a reorder depth.
        /// </summary>
        private static Dictionary<int, int> MaxDpbMbs;
        /// <summary>
        /// The buffer last handed to ParseSps or ParsePps, before emulation-prevention bytes are
        /// removed.
        /// </summary>
        private byte[] sourceData;
        /// <summary>
        /// The RBSP produced by RemoveForbiddenSequenceEmulation for the current parse. The count
        /// guards in ParseSps and ParsePps bound list sizes by its length in bits.
        /// </summary>
        private byte[] data;
        /// <summary>
        /// The last SPS parsed. It is set to null when parsing fails, and every public property
        /// dereferences it, so reading a property before a successful ParseSps throws
        /// NullReferenceException.
        /// </summary>
        private Sps sps;
        /// <summary>
        /// The last PPS parsed, or null after a caught exception or a failed count guard.
        /// </summary>
        private Pps pps;
        /// <summary>
        /// Bit offset in the RBSP where vui_parameters_present_flag is about to be read.
        /// </summary>
        private long vuiStartBitPosition;
        /// <summary>
        /// Bit offset in the RBSP just after the VUI, or just after the flag when no VUI is
        /// present.
        /// </summary>
        private long vuiEndBitPosition;
        /// <summary>
        /// Bit offset where the syntax elements end and the trailing bits begin. Both parsers
        /// overwrite it, so it reflects whichever of SPS or PPS was parsed last.
        /// </summary>
        private long rbspEndBitPosition;
         
        /// <summary>
        /// Runs once per type. Adding a level only needs another entry, because the lookup treats
        /// missing keys as "no fallback".
        /// </summary>
        static ConfigurationParser()
        {
            MaxDpbMbs = new Dictionary<int, int>();
            MaxDpbMbs.Add(10, 396);
            MaxDpbMbs.Add(11, 900);
            MaxDpbMbs.Add(12, 2376);
            MaxDpbMbs.Add(13, 2376);
            MaxDpbMbs.Add(20, 2376);
            MaxDpbMbs.Add(21, 4752);
            MaxDpbMbs.Add(22, 8100);
            MaxDpbMbs.Add(30, 8100);
            MaxDpbMbs.Add(31, 18000);
            MaxDpbMbs.Add(32, 20480);
            MaxDpbMbs.Add(40, 32768);
            MaxDpbMbs.Add(41, 32768);
            MaxDpbMbs.Add(42, 34816);
            MaxDpbMbs.Add(50, 110400);
            MaxDpbMbs.Add(51, 184320);
            MaxDpbMbs.Add(52, 184320);
            MaxDpbMbs.Add(60, 696320);
            MaxDpbMbs.Add(61, 696320);
            MaxDpbMbs.Add(62, 696320);
        }

        /// <summary>
        /// Bitrates computed per CPB schedule from the NAL HRD parameters, appended by
        /// parseHrdParameters. ParseSps clears this list and vclBitRateComputed first, so the lists
        /// only describe the latest SPS.
        /// </summary>
        private List<int> nalBitRateComputed = new List<int>();
        /// <summary>
        /// Same as nalBitRateComputed, for the VCL HRD parameters.
        /// </summary>
        private List<int> vclBitRateComputed = new List<int>();

        #region Public Methods

        /// <summary>
        /// Leaves sps and pps null. Parse, ParseSps or ParsePps fills them.
        /// </summary>
        public ConfigurationParser()
        {
        }

        /// <summary>
        /// Picture width in luma samples after cropping: whole macroblocks times 16, minus left and
        /// right crop scaled by the horizontal crop unit.
        /// </summary>
        public int Width
        {
            get
            {
                int cropUnitX = getCropUnitX();

                // Example: pic_width_in_mbs_minus1 = 119 gives 120 * 16 = 1920. With no crop the
                // result is 1920. A 4:2:0 stream with frame_crop_right_offset = 4 would give 1920
                // - 4 * 2 = 1912.
                int width = (int)(((sps.pic_width_in_mbs_minus1 + 1) * 16) -
                                 sps.frame_crop_left_offset * cropUnitX -
                                 sps.frame_crop_right_offset * cropUnitX);
                return width;
            }
        }

        /// <summary>
        /// Picture height in luma samples after cropping. When frame_mbs_only_flag is 0, map units
        /// are field macroblock pairs, so the unit count is doubled.
        /// </summary>
        public int Height
        {
            get
            {
                int cropUnitY = getCropUnitY();

                // Example: pic_height_in_map_units_minus1 = 67, frame_mbs_only_flag = 1 and
                // frame_crop_bottom_offset = 4 in 4:2:0 give 1 * 68 * 16 = 1088, minus 4 * 2 = 8,
                // which is 1080.
                int height = (int)(((2 - sps.frame_mbs_only_flag) * (sps.pic_height_in_map_units_minus1 + 1) * 16) -
                                  sps.frame_crop_top_offset * cropUnitY -
                                  sps.frame_crop_bottom_offset * cropUnitY);
                return height;
            }
        }

        /// <summary>
        /// Frame rate from VUI timing, as time_scale / 2 over num_units_in_tick, because one frame
        /// spans two ticks. Example: time_scale 60000 and num_units_in_tick 1001 give 30000/1001.
        /// Without timing info both are 0, because vui_parameters always exists, and a default
        /// Rational is returned.
        /// </summary>
        public Rational FrameRate
        {
            get
            {
                if (sps.vui_parameters.num_units_in_tick > 0 && sps.vui_parameters.time_scale > 0)
                    return new Rational((int)(sps.vui_parameters.time_scale / 2), (int)sps.vui_parameters.num_units_in_tick);
                return new Rational();
            }
        }

        /// <summary>
        /// Packs profile_idc into bits 16 and up, constraint_set0..5 into bits 15 down to 10, the
        /// two reserved bits into bits 9..8 and level_idc into the low byte. Example: profile 100,
        /// no constraint flags, level 40 gives 0x640028.
        /// </summary>
        public int ProfileLevel
        {
            get
            {
                int profileLevel = (sps.profile_idc << 16);
                profileLevel |= (sps.constraint_set0_flag != 0) ? (1 << 15) : 0;
                profileLevel |= (sps.constraint_set1_flag != 0) ? (1 << 14) : 0;
                profileLevel |= (sps.constraint_set2_flag != 0) ? (1 << 13) : 0;
                profileLevel |= (sps.constraint_set3_flag != 0) ? (1 << 12) : 0;
                profileLevel |= (sps.constraint_set4_flag != 0) ? (1 << 11) : 0;
                profileLevel |= (sps.constraint_set5_flag != 0) ? (1 << 10) : 0;
                profileLevel |= (sps.reserved_zero_2bits << 8);
                profileLevel |= sps.level_idc;
                return profileLevel;
            }
        }

        public int Profile
        {
            get
            {
                return sps.profile_idc;
            }
        }

        public int Level
        {
            get
            {
                return sps.level_idc;
            }
        }

        /// <summary>
        /// Sample aspect ratio from the VUI. sar_width and sar_height stay 0 when no aspect info is
        /// present or when aspect_ratio_idc is not one that parseVuiParameters maps, and then 1 is
        /// returned.
        /// </summary>
        public Rational AspectRatio
        {
            get
            {
                if (sps.vui_parameters.sar_height > 0 && sps.vui_parameters.sar_width > 0)
                    return new Rational(sps.vui_parameters.sar_width, sps.vui_parameters.sar_height);
                return new Rational(1);
            }
        }

        /// <summary>
        /// Returns the HRD bitrate only when every schedule in both the NAL and VCL lists computes
        /// the same value and carries the same cbr_flag. Otherwise it returns 0, as it also does
        /// when no HRD parameters were parsed.
        /// </summary>
        public int Bitrate
        {
            get
            {
                // -1 marks "no value seen yet". If both lists are empty it survives the loops and
                // the result is 0.
                int computedValue = -1;
                bool cbrInitialized = false;
                int cbrValue = 0;
                bool cbrValid = true;

                // Pass 0 checks the NAL HRD and pass 1 the VCL HRD, so values must also agree
                // across the two. A mismatch clears cbrValid and ends both loops.
                for (int i = 0; i < 2 && cbrValid; i++)
                {
                    HrdParameters hrdParameters = null;
                    List<int> bitrateComputedValues = null;

                    if (i == 0)
                    {
                        hrdParameters = sps.vui_parameters.nal_hrd_parameters;
                        bitrateComputedValues = nalBitRateComputed;
                    }
                    else
                    {
                        hrdParameters = sps.vui_parameters.vcl_hrd_parameters;
                        bitrateComputedValues = vclBitRateComputed;
                    }

                    // Index j pairs each computed bitrate with the cbr_flag of the same schedule.
                    // Example: NAL has one schedule at 320000 with cbr_flag 1 and there is no VCL
                    // HRD, so the result is 320000. If a VCL schedule also gives 320000 but
                    // cbr_flag 0, the flag comparison fails and the result is 0.
                    for (int j = 0; j < bitrateComputedValues.Count; j++)
                    {
                        if (computedValue == -1)
                            computedValue = bitrateComputedValues[j];
                        else if (computedValue != bitrateComputedValues[j])
                        {
                            cbrValid = false;
                            break;
                        }

                        if (!cbrInitialized)
                        {
                            cbrInitialized = true;
                            cbrValue = hrdParameters.cbr_flag[j];
                        }
                        else if (cbrValue != hrdParameters.cbr_flag[j])
                        {
                            cbrValid = false;
                            break;
                        }
                    }
                }

                // A non-positive value (for example a computed bitrate that did not fit an int)
                // also yields 0.
                if (cbrValid && computedValue > 0)
                    return computedValue;
                return 0;
            }
        }

        /// <summary>
        /// Discards the success flag, so this returns either the signalled depth or the
        /// level-derived estimate, and 0 when neither is available.
        /// </summary>
        public int ReorderingQueueDepth
        {
            get
            {
                int result = 0;
                TryGetReorderingQueueDepth(out result);
                return result;
            }
        }

        /// <summary>
        /// Gets the picture reorder depth. It returns true only when max_num_reorder_frames comes
        /// from the VUI bitstream restrictions. Otherwise the out value is 0 or a bound derived
        /// from the level, and the result is false.
        /// </summary>
        public bool TryGetReorderingQueueDepth(out int reorderingQueueDepth)
        {
            reorderingQueueDepth = 0;

            // Both flags must be set: bitstream_restriction_flag is read only inside the VUI, but
            // vui_parameters always exists and keeps its zero defaults.
            if (sps.vui_parameters_present_flag != 0 && sps.vui_parameters.bitstream_restriction_flag != 0)
            {
                reorderingQueueDepth = (int)sps.vui_parameters.max_num_reorder_frames;
                return true;
            }

            // With these profiles, constraint_set3_flag marks the intra-only variants, which need
            // no reordering. The depth stays 0.
            switch (sps.profile_idc)
            {
                case 44: // CAVLC 4:4:4 Intra profile:
                case 86: // Scalable High 4:4:4 profile
                case 100: // High 10 profile
                case 110: // High 10 Intra profile
                case 122: // High 4:2:2 profile
                case 244: // High 4:4:4 profile
                    if (sps.constraint_set3_flag != 0)
                        return false; // see 7.4.2.1.1
                    break;
            }

            // A level_idc missing from the table leaves the depth at 0.
            int maxDpbMbs;
            if (!MaxDpbMbs.TryGetValue(sps.level_idc, out maxDpbMbs))
                return false;

            // Pictures that fit in the DPB, capped at 16. Example: level 40 with 120 by 68
            // macroblocks gives 32768 / 120 = 273, then 273 / 68 = 4. Integer division truncates
            // at each step.
            reorderingQueueDepth = (int)Math.Min(maxDpbMbs / (sps.pic_width_in_mbs_minus1 + 1) / (sps.pic_height_in_map_units_minus1 + 1), 16);
            // The estimate stays in the out value, but the result is false. A true result
            // therefore always means the depth was read from the VUI.
            return false;
        }

        /// <summary>
        /// Parses the SPS and PPS from an Annex B stream, an AVCC configuration record, or a single
        /// bare NAL unit, chosen by the first byte. It returns 1 on success and -1 on failure. An
        /// empty buffer makes buffer[0] throw IndexOutOfRangeException.
        /// </summary>
        public int Parse(byte[] buffer)
        {
            // 0x00 is the first byte of a start code. 0x01 is the version byte of an AVCC record.
            // Anything else is taken as a NAL header byte.
            switch (buffer[0])
            {
                case 0x00:
                    {
                        // Annex B bitstream
                        byte[] sps;
                        byte[] pps;

                        // FindSpsPps returns each unit starting at its NAL header byte, so offset
                        // 1 skips that header. The result of ParseSps and ParsePps is not checked
                        // here, so this path returns 1 as long as a start code exists.
                        if (FindSpsPps(buffer, 0, buffer.Length, out sps, out pps))
                        {
                            if (sps != null && sps.Length > 0)
                                ParseSps(sps, 1, sps.Length - 1);

                            if (pps != null && pps.Length > 0)
                                ParsePps(pps, 1, pps.Length - 1);
                        }
                        else
                            return -1;
                        break;
                    }
                // AVCC layout: version, profile, compatibility, level and length-size bytes, then
                // the SPS count in the low 5 bits of byte 5. Next come SPS entries, each with a
                // 2-byte big-endian length, a PPS count byte, and PPS entries in the same form.
                case 0x01:
                    {
                        // AVCC
                        int length = buffer[5] & 0x1F;

                        // Byte 6 holds the high byte of the first SPS length.
                        int offset = 6;

                        // this is SPS
                        for (int i = 0; i < length; i++)
                        {
                            // Big-endian 16-bit length. Example: bytes 0x00 0x19 give 25.
                            int size = (buffer[offset] * 256) + buffer[offset + 1];

                            // offset + 2 is the NAL header byte and offset + 3 the first payload
                            // byte. That is why size - 1 bytes remain for the parser. Only the
                            // first SPS is parsed.
                            if (i == 0)
                                ParseSps(buffer, offset + 3, size - 1); // skip NAL type

                            // Skips the 2-byte length and the entry itself, including its NAL
                            // header byte.
                            offset += 2 + size; // 2 for length, plus actual data
                        }

                        // The PPS count byte follows the last SPS entry directly.
                        int numberOfPpses = buffer[offset++];

                        // this is PPS
                        for (int i = 0; i < numberOfPpses; i++)
                        {
                            int size = (buffer[offset] * 256) + buffer[offset + 1];

                            if (i == 0)
                                ParsePps(buffer, offset + 3, size - 1); // skip NAL type

                            offset += 2 + size; // 2 for length, plus actual data
                        }
                        break;
                    }
                // A bare NAL unit: the low 5 bits of the first byte give its type, and the rest is
                // its payload.
                default:
                    {
                        // try to find SPS or PPS at the beginning
                        int offset = 0;

                        switch ((NalUnitTypes)(buffer[offset++] & 0x1F))
                        {
                            case NalUnitTypes.Sps:
                                // Here, unlike the Annex B path, a null result from the parser
                                // becomes -1.
                                if (ParseSps(buffer, offset, buffer.Length - offset) == null)
                                    return -1;
                                break;
                            case NalUnitTypes.Pps:
                                if (ParsePps(buffer, offset, buffer.Length - offset) == null)
                                    return -1;
                                break;
                            default:
                                return -1; // no SPS or PPS found
                        }
                        break;
                    }
            }

            // Reached on every path that did not return -1.
            return 1;
        }

        /// <summary>
        /// Parses SPS payload bytes (after the NAL header) into a new Sps, stores it in the sps
        /// field and returns it. It returns null if a count guard, scaling list or VUI parse fails
        /// or any exception is thrown. Properties and ParsePps then see the new value.
        /// </summary>
        public Sps ParseSps(byte[] buffer, int offset, int length)
        {
            this.sourceData = buffer;
            // Syntax elements are read from the unescaped RBSP, so every bit offset recorded below
            // refers to data, not to buffer.
            this.data = RemoveForbiddenSequenceEmulation(sourceData, offset, length);
            
            try
            {
                // Replaces the previous SPS before reading, so a failed parse leaves null rather
                // than stale values.
                this.sps = new Sps();

                // parseHrdParameters only appends, so without clearing, schedules from an earlier
                // SPS would mix into Bitrate.
                nalBitRateComputed.Clear();
                vclBitRateComputed.Clear();

                PacketBuffer packetBuffer = Platform.Resolver.Current.CreatePacketBuffer(this.data);
                using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(packetBuffer)))
                {
                    // The first three bytes are fixed-width: profile_idc, six constraint flags
                    // plus two reserved bits, and level_idc.
                    this.sps.profile_idc = (int)reader.ReadBits(8);
                    this.sps.constraint_set0_flag = (int)reader.ReadBits(1);
                    this.sps.constraint_set1_flag = (int)reader.ReadBits(1);
                    this.sps.constraint_set2_flag = (int)reader.ReadBits(1);
                    this.sps.constraint_set3_flag = (int)reader.ReadBits(1);
                    this.sps.constraint_set4_flag = (int)reader.ReadBits(1);
                    this.sps.constraint_set5_flag = (int)reader.ReadBits(1);
                    this.sps.reserved_zero_2bits = (int)reader.ReadBits(2);
                    this.sps.level_idc = (int)reader.ReadBits(8);

                    this.sps.seq_parameter_set_id = reader.ReadExpGolomb();

                    // Only these profiles carry chroma format, bit depths and sequence scaling
                    // lists in the SPS. For all others those fields are absent.
                    switch (this.sps.profile_idc)
                    {
                        case 44:
                        case 83:
                        case 86:
                        case 100:
                        case 110:
                        case 118:
                        case 122:
                        case 128:
                        case 138:
                        case 244:
                            this.sps.chroma_format_idc = reader.ReadExpGolomb();
                            // separate_colour_plane_flag exists only for 4:4:4 (chroma_format_idc
                            // 3). Otherwise it stays 0, and getCropUnitX/Y then use
                            // chroma_format_idc as ChromaArrayType.
                            if (this.sps.chroma_format_idc == 3)
                            {
                                this.sps.separate_colour_plane_flag = (int)reader.ReadBits(1);
                            }
                            this.sps.bit_depth_luma_minus8 = reader.ReadExpGolomb();
                            this.sps.bit_depth_chroma_minus8 = reader.ReadExpGolomb();

                            this.sps.qpprime_y_zero_transform_bypass_flag = (int)reader.ReadBits(1);
                            this.sps.seq_scaling_matrix_present_flag = (int)reader.ReadBits(1);

                            if (this.sps.seq_scaling_matrix_present_flag != 0)
                            {
                                // 4:4:4 adds six 8x8 lists for the Cb and Cr planes, giving 12
                                // lists instead of 8.
                                if (!parseScalingListData(reader, this.sps.seq_scaling_list, (this.sps.chroma_format_idc != 3) ? 8 : 12))
                                {
                                    this.sps = null;
                                    return null;
                                }
                            }
                            break;
                        default:
                            // Profiles without the field are 4:2:0, which is what
                            // chroma_format_idc 1 means.
                            this.sps.chroma_format_idc = 1;
                            break;
                    }

                    this.sps.log2_max_frame_num_minus4 = reader.ReadExpGolomb();
                    this.sps.pic_order_cnt_type = reader.ReadExpGolomb();

                    // Type 0 carries the LSB length. Type 1 carries offsets and a cycle table.
                    // Type 2 carries nothing more.
                    if (this.sps.pic_order_cnt_type == 0)
                    {
                        this.sps.log2_max_pic_order_cnt_lsb_minus4 = reader.ReadExpGolomb();
                    }
                    else if (this.sps.pic_order_cnt_type == 1)
                    {
                        this.sps.delta_pic_order_always_zero_flag = (int)reader.ReadBits(1);
                        this.sps.offset_for_non_ref_pic = reader.ReadSignedExpGolomb();
                        this.sps.offset_for_top_to_bottom_field = reader.ReadSignedExpGolomb();
                        this.sps.num_ref_frames_in_pic_order_cnt_cycle = reader.ReadExpGolomb();

                        // The cycle count comes straight from the stream and sizes an array, so it
                        // is checked against the RBSP size first. Example: a 10-byte RBSP admits
                        // at most 80 entries, and anything larger returns null before allocating.
                        if (this.sps.num_ref_frames_in_pic_order_cnt_cycle > 0)
                        {
                            // every entry takes at least one bit of the RBSP
                            if (this.sps.num_ref_frames_in_pic_order_cnt_cycle > (long)this.data.Length * 8)
                            {
                                this.sps = null;
                                return null;
                            }

                            this.sps.offset_for_ref_frame = new int[this.sps.num_ref_frames_in_pic_order_cnt_cycle];

                            for (int i = 0; i < (long)this.sps.num_ref_frames_in_pic_order_cnt_cycle; i++)
                            {
                                this.sps.offset_for_ref_frame[i] = reader.ReadSignedExpGolomb();
                            }
                        }
                    }

                    // The frame size fields read next feed Width, Height and ReorderingQueueDepth.
                    this.sps.max_num_ref_frames = reader.ReadExpGolomb();
                    this.sps.gaps_in_frame_num_value_allowed_flag = (int)reader.ReadBits(1);
                    this.sps.pic_width_in_mbs_minus1 = reader.ReadExpGolomb();
                    this.sps.pic_height_in_map_units_minus1 = reader.ReadExpGolomb();

                    this.sps.frame_mbs_only_flag = (int)reader.ReadBits(1);

                    // Fields are possible only when frame_mbs_only_flag is 0, so
                    // mb_adaptive_frame_field_flag is present only then.
                    if (this.sps.frame_mbs_only_flag == 0)
                    {
                        this.sps.mb_adaptive_frame_field_flag = (int)reader.ReadBits(1);
                    }

                    this.sps.direct_8x8_inference_flag = (int)reader.ReadBits(1);
                    this.sps.frame_cropping_flag = (int)reader.ReadBits(1);

                    // Crop offsets are in crop units, not pixels. Without cropping they keep their
                    // default 0, and Width/Height subtract nothing.
                    if (this.sps.frame_cropping_flag != 0)
                    {
                        this.sps.frame_crop_left_offset = reader.ReadExpGolomb();
                        this.sps.frame_crop_right_offset = reader.ReadExpGolomb();
                        this.sps.frame_crop_top_offset = reader.ReadExpGolomb();
                        this.sps.frame_crop_bottom_offset = reader.ReadExpGolomb();
                    }

                    // bootstrap
                    {
                        // Marks where the VUI presence flag is read.
                        vuiStartBitPosition = reader.FullBitPosition;
                    }

                    this.sps.vui_parameters_present_flag = (int)reader.ReadBits(1);

                    if (this.sps.vui_parameters_present_flag != 0)
                    {
                        // A VUI failure means an HRD cpb count over 32. It discards the whole SPS.
                        if (!parseVuiParameters(reader, this.sps.vui_parameters))
                        {
                            this.sps = null;
                            return null;
                        }
                    }

                    vuiEndBitPosition = reader.FullBitPosition;

                    // check
                    rbspEndBitPosition = reader.FullBitPosition;

                    // A trailing-bit mismatch only logs a warning. The SPS parsed so far is still
                    // kept and returned.
                    if (!checkRbspTrailingBits(reader))
                    {
                        Log.WarnFormat("Invalid SPS trailing bits");
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, for example reading past the end of data, is logged, and the
                // method returns null instead of propagating it.
                Log.Append(Log.Level.Error, "Exception while parsing the SPS buffer: {0}", exc.Message);
                this.sps = null;
            }
            return this.sps;
        }

        /// <summary>
        /// Parses PPS payload bytes (after the NAL header) into a new Pps and stores it. When
        /// pic_scaling_matrix_present_flag is set, the previously parsed SPS must exist, because
        /// its chroma_format_idc decides the number of scaling lists.
        /// </summary>
        public Pps ParsePps(byte[] buffer, int offset, int length)
        {
            this.sourceData = buffer;
            // Like ParseSps, all reads go against the unescaped RBSP.
            this.data = RemoveForbiddenSequenceEmulation(this.sourceData, offset, length);

            try
            {
                this.pps = new Pps();

                PacketBuffer packetBuffer = Platform.Resolver.Current.CreatePacketBuffer(this.data);
                using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(packetBuffer)))
                {
                    this.pps.pic_parameter_set_id = reader.ReadExpGolomb();
                    this.pps.seq_parameter_set_id = reader.ReadExpGolomb();
                    this.pps.entropy_coding_mode_flag = (int)reader.ReadBits(1);
                    this.pps.bottom_field_pic_order_in_frame_present_flag = (int)reader.ReadBits(1);
                    // Slice group map data follows only when there is more than one slice group.
                    this.pps.num_slice_groups_minus1 = reader.ReadExpGolomb();

                    // The group count comes from the stream and sizes arrays below, so the method
                    // returns null if it exceeds the RBSP bit count.
                    if (this.pps.num_slice_groups_minus1 > 0)
                    {
                        // every slice group entry takes at least one bit of the RBSP
                        if ((long)this.pps.num_slice_groups_minus1 + 1 > (long)this.data.Length * 8)
                        {
                            this.pps = null;
                            return null;
                        }

                        this.pps.slice_group_map_type = reader.ReadExpGolomb();

                        // Map types 0, 2, 3 to 5 and 6 each carry different extra fields. Types 1
                        // and others read nothing more here.
                        if (this.pps.slice_group_map_type == 0)
                        {
                            // Types 0 and 2 read one entry per slice group, so arrays are sized
                            // num_slice_groups_minus1 + 1.
                            this.pps.run_length_minus1 = new uint[(int)this.pps.num_slice_groups_minus1 + 1];

                            for (int i = 0; i <= (long)this.pps.num_slice_groups_minus1; i++)
                            {
                                this.pps.run_length_minus1[i] = reader.ReadExpGolomb();
                            }
                        }
                        else if (this.pps.slice_group_map_type == 2)
                        {
                            this.pps.top_left = new uint[(int)this.pps.num_slice_groups_minus1 + 1];
                            this.pps.bottom_right = new uint[(int)this.pps.num_slice_groups_minus1 + 1];

                            for (int i = 0; i <= (long)this.pps.num_slice_groups_minus1; i++)
                            {
                                this.pps.top_left[i] = reader.ReadExpGolomb();
                                this.pps.bottom_right[i] = reader.ReadExpGolomb();
                            }
                        }
                        else if (this.pps.slice_group_map_type == 3 ||
                                 this.pps.slice_group_map_type == 4 ||
                                 this.pps.slice_group_map_type == 5)
                        {
                            // Types 3 to 5 (box-out, raster and wipe) carry one direction flag and
                            // one change rate.
                            this.pps.slice_group_change_direction_flag = (int)reader.ReadBits(1);
                            this.pps.slice_group_change_rate_minus1 = reader.ReadExpGolomb();
                        }
                        else if (this.pps.slice_group_map_type == 6)
                        {
                            this.pps.pic_size_in_map_units_minus1 = reader.ReadExpGolomb();

                            // Bits per slice_group_id is the ceiling of log2 of the group count.
                            // Example: 2 groups need 1 bit, 4 groups need 2 and 5 groups need 3.
                            int num_bits = (int)Math.Ceiling(Math.Log(this.pps.num_slice_groups_minus1 + 1, 2));

                            // Explicit per-map-unit ids need pic_size_in_map_units_minus1 + 1
                            // entries of num_bits each. If that exceeds the RBSP bits, the method
                            // returns null before allocating.
                            if (((long)this.pps.pic_size_in_map_units_minus1 + 1) * Math.Max(num_bits, 1) > (long)this.data.Length * 8)
                            {
                                this.pps = null;
                                return null;
                            }

                            this.pps.slice_group_id = new int[(int)this.pps.pic_size_in_map_units_minus1 + 1];

                            for (int i = 0; i <= (long)this.pps.pic_size_in_map_units_minus1; i++)
                            {
                                this.pps.slice_group_id[i] = (int)reader.ReadBits(num_bits);
                            }
                        }
                    }

                    // Fields that are always present in the PPS, read in stream order.
                    this.pps.num_ref_idx_l0_default_active_minus1 = reader.ReadExpGolomb();
                    this.pps.num_ref_idx_l1_default_active_minus1 = reader.ReadExpGolomb();
                    this.pps.weighted_pred_flag = (int)reader.ReadBits(1);
                    this.pps.weighted_bipred_idc = (int)reader.ReadBits(2);
                    this.pps.pic_init_qp_minus26 = reader.ReadSignedExpGolomb();
                    this.pps.pic_init_qs_minus26 = reader.ReadSignedExpGolomb();
                    this.pps.chroma_qp_index_offset = reader.ReadSignedExpGolomb();
                    this.pps.deblocking_filter_control_present_flag = (int)reader.ReadBits(1);
                    this.pps.constrained_intra_pred_flag = (int)reader.ReadBits(1);
                    this.pps.redundant_pic_cnt_present_flag = (int)reader.ReadBits(1);

                    // transform_8x8_mode_flag, the picture scaling lists and
                    // second_chroma_qp_index_offset appear only when syntax data remains before
                    // the stop bit. Otherwise they keep their defaults.
                    if (moreRbspData(reader))
                    {
                        this.pps.transform_8x8_mode_flag = (int)reader.ReadBits(1);
                        this.pps.pic_scaling_matrix_present_flag = (int)reader.ReadBits(1);

                        if (this.pps.pic_scaling_matrix_present_flag != 0)
                        {
                            // Without a parsed SPS, the scaling list count is unknown, so parsing
                            // stops with null.
                            if (this.sps == null) return null;

                            // Six 4x4 lists always, plus 8x8 lists only when
                            // transform_8x8_mode_flag is 1: 2 for non-4:4:4 and 6 for 4:4:4.
                            // Example: 4:2:0 with the flag set gives 6 + 2 = 8.
                            if (!parseScalingListData(reader, this.pps.pic_scaling_list,
                                                      6 + (((this.sps.chroma_format_idc != 3) ? 2 : 6) * this.pps.transform_8x8_mode_flag)))
                            {
                                return null;
                            }
                        }

                        this.pps.second_chroma_qp_index_offset = reader.ReadSignedExpGolomb();
                    }

                    // check
                    rbspEndBitPosition = reader.FullBitPosition;

                    // As with the SPS, bad trailing bits only log a warning, and the PPS is still
                    // returned.
                    if (!checkRbspTrailingBits(reader))
                    {
                        Log.WarnFormat("Invalid PPS trailing bits");
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and the result becomes null.
                Log.Append(Log.Level.Error, "Exception while parsing the PPS buffer: {0}", exc.Message);
                this.pps = null;
            }
            return this.pps;
        }

        /// <summary>
        /// Returns the offset of the first zero byte of the next 00 00 01 or 00 00 00 01 start code
        /// at or after offset, setting startCodeSize to 3 or 4. It returns -1 with size 0 when
        /// there is none.
        /// </summary>
        public static int FindNextStartCode(byte[] buffer, int offset, int length, out int startCodeSize)
        {
            int position = offset;
            int endPosition = offset + length;

            startCodeSize = 0;

            // At least five bytes must remain from the candidate, so a start code lying within the
            // last four bytes of the range is not reported.
            while ((position + 4) < endPosition)
            {
                if (buffer[position] == 0)
                {
                    if (buffer[position + 1] == 0)
                    {
                        switch (buffer[position + 2])
                        {
                            case 0:
                                {
                                    switch(buffer[position + 3])
                                    {
                                        // Four zeros: the run may continue into a longer zero
                                        // prefix, so the scan advances one byte and tests again.
                                        case 0:
                                            {
                                                position++;
                                                break;
                                            }
                                        case 1:
                                            {
                                                startCodeSize = 4;
                                                return position;
                                            }
                                        default:
                                            {
                                                // 00 00 00 followed by a byte of 2 or more cannot
                                                // start a code at any of those four positions, so
                                                // all are skipped.
                                                position += 4;
                                                break;
                                            }
                                    }

                                    break;
                                }
                            // Example: bytes 00 00 01 67 at position p return p with size 3, and
                            // the NAL header is at p + 3.
                            case 1:
                                {
                                    startCodeSize = 3;
                                    return position;
                                }
                            default:
                                {
                                    // 00 00 followed by a byte of 2 or more rules out the next two
                                    // positions too.
                                    position += 3;
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // A zero followed by a non-zero byte cannot begin a code there or at the
                        // next byte.
                        position += 2;
                    }
                }
                else
                {
                    position++;
                }
            }

            startCodeSize = 0;

            return -1;
        }

        /// <summary>
        /// Returns the start-code offset of the first NAL unit of the given type, with
        /// startCodeSize set for it. It returns -1 if none is found, in which case the final failed
        /// search has set startCodeSize to 0.
        /// </summary>
        public static int FindNalUnit(byte[] buffer, int offset, int length, NalUnitTypes nalUnit, out int startCodeSize)
        {
            int result = -1;
            int position = offset;
            int endPosition = offset + length;

            startCodeSize = 0;

            do
            {
                // Each search begins just past the previous start code, so the first call (size 0)
                // begins at offset, and the remaining length shrinks to match.
                position = FindNextStartCode(buffer, position + startCodeSize, endPosition - position - startCodeSize, out startCodeSize);

                if (position >= 0)
                {
                    // The NAL header byte follows the start code, and its low 5 bits are the unit
                    // type.
                    NalUnitTypes nalUnitType = (NalUnitTypes)(buffer[position + startCodeSize] & 0x1f);

                    if (nalUnitType == nalUnit)
                    {
                        result = position;
                        // Setting position to -1 ends the loop with result already saved.
                        position = -1;
                    }
                }
            } while (position >= 0 && position < endPosition);

            return result;
        }

        /// <summary>
        /// Returns the start-code offset of the first NAL unit that is not SEI, SPS, PPS or access
        /// unit delimiter. Any other type, slice or not, counts as the start of video data.
        /// </summary>
        public static int FindVideoStart(byte[] buffer, int offset, int length, out int startCodeSize)
        {
            int result = -1;
            int position = offset;
            int endPosition = offset + length;

            startCodeSize = 0;

            do
            {
                position = FindNextStartCode(buffer, position + startCodeSize, endPosition - position - startCodeSize, out startCodeSize);

                if (position >= 0)
                {
                    NalUnitTypes nalUnitType = (NalUnitTypes)(buffer[position + startCodeSize] & 0x1f);

                    // do not check slice types, will save only a few cycles within tight loops...
                    if (nalUnitType != NalUnitTypes.Sei && nalUnitType != NalUnitTypes.Sps &&
                        nalUnitType != NalUnitTypes.Pps && nalUnitType != NalUnitTypes.AccessUnitDelimiter)
                    {
                        result = position;
                        position = -1;
                    }
                }
            } while (position >= 0 && position < endPosition);

            return result;
        }

        public static bool IsISlice(byte[] buffer, int offset, int length)
        {
            try
            {
                using (EndianBinaryReader reader = new EndianBinaryReader(new MemoryStream(buffer, offset, length)))
                {
                    uint first_mb_in_slice = reader.ReadExpGolomb();
                    int slice_type = (int)reader.ReadExpGolomb();

                    switch (slice_type)
                    {
                        case 2:
                        case 4:
                        case 7:
                        case 9:
                            return true;
                    }
                }
            }
            catch { }

            // Any read failure is swallowed and reported as false.
            return false;
        }

        /// <summary>
        /// Replaces mt.CodecPrivateData with an AVCC record built from the first SPS and PPS found
        /// in buffer. It leaves null when either is missing.
        /// </summary>
        public static void GenerateCodecPrivateData(MediaType mt, byte[] buffer)
        {
            mt.CodecPrivateData = null;

            byte[] sps, pps;

            if (FindSpsPps(buffer, 0, buffer.Length, out sps, out pps))
            {
                GenerateCodecPrivateData(mt, sps, pps);
            }
        }

        public static void GenerateCodecPrivateData(MediaType mt, byte[] buffer, int offset, int length)
        {
            mt.CodecPrivateData = null;

            byte[] sps, pps;

            if (FindSpsPps(buffer, offset, length, out sps, out pps))
            {
                GenerateCodecPrivateData(mt, sps, pps);
            }
        }

        /// <summary>
        /// Builds an AVCC decoder configuration record from one SPS and one PPS, each starting with
        /// its NAL header byte. If either is null, CodecPrivateData stays null.
        /// </summary>
        public static void GenerateCodecPrivateData(MediaType mt, byte[] sps, byte[] pps)
        {
            mt.CodecPrivateData = null;

            if (sps != null && pps != null)
            {
                // Seven fixed bytes (version, profile, compatibility, level, length size, SPS
                // count, PPS count) plus a 2-byte length per set. Example: a 25-byte SPS and a
                // 4-byte PPS give 7 + 27 + 6 = 40.
                int length = 7 + ((sps != null) ? sps.Length + 2 : 0) +
                             ((pps != null) ? pps.Length + 2 : 0);

                mt.CodecPrivateData = new byte[length];

                // AVCC
                mt.CodecPrivateData[0] = 0x01; // Version
                // sps[0] is the NAL header, so profile_idc, the constraint byte and level_idc are
                // sps[1..3].
                mt.CodecPrivateData[1] = sps[1]; // Profile, see Annex A
                mt.CodecPrivateData[2] = sps[2]; // Compatibility Flags, see Annex A
                mt.CodecPrivateData[3] = sps[3]; // Level, see Annex A
                // The low two bits give the NAL length field size minus one, so 3 announces the
                // 4-byte lengths that ConvertToAvcBitstream writes. The upper bits are reserved
                // ones.
                mt.CodecPrivateData[4] = (byte)0xFF;
                // Three reserved high bits set, plus a count of one SPS.
                mt.CodecPrivateData[5] = (byte)(0xE0 | ((sps != null) ? 0x01 : 0x00)); // This is the number of SPS.
                int offset = 6;
                if (sps != null)
                {
                    // Big-endian 16-bit SPS length, then the SPS bytes from offset 8.
                    mt.CodecPrivateData[6] = (byte)(sps.Length / 256);
                    mt.CodecPrivateData[7] = (byte)(sps.Length % 256);
                    Array.Copy(sps, 0, mt.CodecPrivateData, 8, sps.Length);
                    offset += 2 + sps.Length;
                }
                // The PPS count byte sits right after the SPS entry.
                mt.CodecPrivateData[offset++] = (byte)((pps != null) ? 0x01 : 0x00); // This is the number of PPS.
                if (pps != null)
                {
                    mt.CodecPrivateData[offset++] = (byte)(pps.Length / 256);
                    mt.CodecPrivateData[offset++] = (byte)(pps.Length % 256);
                    Array.Copy(pps, 0, mt.CodecPrivateData, offset, pps.Length);
                    offset += 2 + pps.Length;
                }
            }
        }

        /// <summary>
        /// Replaces mt.CodecPrivateData with start-code-prefixed SPS and PPS found in buffer, which
        /// may be Annex B or AVCC. It leaves null when either is missing.
        /// </summary>
        public static void GenerateAnnexBCodecPrivateData(MediaType mt, byte[] buffer)
        {
            mt.CodecPrivateData = null;

            byte[] sps, pps;

            if (FindSpsPps(buffer, 0, buffer.Length, out sps, out pps))
            {
                GenerateAnnexBCodecPrivateData(mt, sps, pps);
            }
        }

        /// <summary>
        /// Writes 00 00 00 01, SPS, 00 00 00 01, PPS. If either set is null, CodecPrivateData stays
        /// null.
        /// </summary>
        public static void GenerateAnnexBCodecPrivateData(MediaType mt, byte[] sps, byte[] pps)
        {
            mt.CodecPrivateData = null;

            if (sps != null && pps != null)
            {
                // Example: a 25-byte SPS and a 4-byte PPS give 4 + 25 + 4 + 4 = 37 bytes.
                int length = 4 + sps.Length +
                             4 + pps.Length;

                mt.CodecPrivateData = new byte[length];

                int offset = 0;

                // 4 byte NAL unit header
                mt.CodecPrivateData[offset++] = 0x00;
                mt.CodecPrivateData[offset++] = 0x00;
                mt.CodecPrivateData[offset++] = 0x00;
                mt.CodecPrivateData[offset++] = 0x01;

                Array.Copy(sps, 0, mt.CodecPrivateData, offset, sps.Length);
                offset += sps.Length;

                // 4 byte NAL unit header
                mt.CodecPrivateData[offset++] = 0x00;
                mt.CodecPrivateData[offset++] = 0x00;
                mt.CodecPrivateData[offset++] = 0x00;
                mt.CodecPrivateData[offset++] = 0x01;

                Array.Copy(pps, 0, mt.CodecPrivateData, offset, pps.Length);
            }
        }

        /// <summary>
        /// Rewrites Annex B codec private data as an AVCC record. An empty array, a null array or
        /// data already starting with 0x01 is left untouched.
        /// </summary>
        public static void ConvertCodecPrivateDataToAvc(MediaType mt)
        {
            byte[] codecPrivateData = mt.CodecPrivateData;

            if (codecPrivateData == null) return;
            if (codecPrivateData.Length < 1) return;

            if (codecPrivateData[0] == 0x01)
            {
                // already avc
                return;
            }

            // The local still holds the old bytes, which is what lets the callee clear
            // mt.CodecPrivateData before searching them. If no SPS/PPS pair is found, the result
            // is null.
            GenerateCodecPrivateData(mt, codecPrivateData);
        }

        /// <summary>
        /// Rewrites an AVCC record as Annex B codec private data. Data starting with 0x00 is left
        /// untouched, and a first byte that is neither 0x00 nor 0x01 ends up null because
        /// FindSpsPps rejects it.
        /// </summary>
        public static void ConvertCodecPrivateDataToAnnexB(MediaType mt)
        {
            byte[] codecPrivateData = mt.CodecPrivateData;

            if (codecPrivateData == null) return;
            if (codecPrivateData.Length < 1) return;

            if (codecPrivateData[0] == 0x00)
            {
                // already annex b
                return;
            }

            GenerateAnnexBCodecPrivateData(mt, codecPrivateData);
        }

        /// <summary>
        /// Converts without encryption.
        /// </summary>
        public static void ConvertToAvcBitstream(byte[] data, int offset, int length, PacketBuffer outputPacket)
        {
            ConvertToAvcBitstream(data, offset, length, outputPacket, null);
        }

        /// <summary>
        /// Appends the Annex B units in data[offset, offset + length) to outputPacket, each
        /// prefixed by a 4-byte big-endian length instead of a start code. With an encrypter, slice
        /// payloads are encrypted after their NAL header byte.
        /// </summary>
        internal static void ConvertToAvcBitstream(byte[] data, int offset, int length, PacketBuffer outputPacket, Encrypter encrypter)
        {
            int dataSize = offset + length;
            int position = offset;
            int startCodeSize = 0;
            int startCodeCounter = 0;

            // position is at a start code, or at offset before the first one. startCodeSize is the
            // size of the code at position, 0 on the first pass.
            while ((position >= offset) && (position < dataSize))
            {
                int next_startCodeSize;
                int nextPosition = FindNextStartCode(data, position + startCodeSize, dataSize - position - startCodeSize, out next_startCodeSize);

                // With no further start code, the current unit runs to the end of the range.
                if (nextPosition < 0)
                    nextPosition = dataSize;
                else
                    startCodeCounter++;

                // When data begins with a start code, the first search returns offset itself and
                // nothing is written. Bytes before a first start code found later are emitted as a
                // unit of their own. Example: 00 00 00 01 67 AA BB 00 00 01 68 CC becomes 00 00 00
                // 03 67 AA BB 00 00 00 02 68 CC.
                if (nextPosition > position)
                {
                    int sourceUnitLength = nextPosition - position - startCodeSize;
                    int destinationUnitLength = sourceUnitLength;

                    // Prepare TargetStreamBuffer
                    int nalUnitLength = outputPacket.ActualSize;
                    // Reserves room for the length and remembers where, because an encrypted
                    // length is known only after encryption.
                    outputPacket.ActualSize += 4;

                    NalUnitTypes nalUnitType = (NalUnitTypes)(data[position + startCodeSize] & 0x1F);

                    // Slice types from SliceNonIdr through SliceIdr are encrypted. The NAL header
                    // byte stays in clear so the unit type remains readable.
                    if (encrypter != null && nalUnitType >= NalUnitTypes.SliceNonIdr && nalUnitType <= NalUnitTypes.SliceIdr)
                    {
                        // use this buffer to hold encrypted frame data 
                        outputPacket.Append(data, position + startCodeSize, 1);
                        // The stored length is the encrypted byte count plus the clear header
                        // byte.
                        destinationUnitLength = encrypter.EncryptFinal(data, position + startCodeSize + 1, sourceUnitLength - 1, outputPacket) + 1;
                    }
                    else
                        outputPacket.Append(data, position + startCodeSize, sourceUnitLength);

                    // Back-fills the reserved 4 bytes with the big-endian length.
                    outputPacket.Buffer[nalUnitLength++] = (byte)((destinationUnitLength >> 24) & 0xFF);
                    outputPacket.Buffer[nalUnitLength++] = (byte)((destinationUnitLength >> 16) & 0xFF);
                    outputPacket.Buffer[nalUnitLength++] = (byte)((destinationUnitLength >> 8) & 0xFF);
                    outputPacket.Buffer[nalUnitLength++] = (byte)((destinationUnitLength >> 0) & 0xFF);
                }

                // The next unit starts at the start code just found.
                position = nextPosition;
                startCodeSize = next_startCodeSize;
            }
        }

        /// <summary>
        /// Converts without decryption.
        /// </summary>
        public static void ConvertToAnnexBBitstream(PacketBuffer inputPacket, PacketBuffer outputPacket, int nalUnitSize)
        {
            ConvertToAnnexBBitstream(inputPacket, outputPacket, nalUnitSize, (Encrypter)null);
        }

        /// <summary>
        /// Replaces each length prefix of nalUnitSize bytes in inputPacket with a start code,
        /// writing into outputPacket from its Position. Afterwards outputPacket holds the result
        /// from 0 to ActualSize, with Position reset to 0. With an encrypter, slice payloads are
        /// decrypted after their header byte.
        /// </summary>
        public static void ConvertToAnnexBBitstream(PacketBuffer inputPacket, PacketBuffer outputPacket, int nalUnitSize, Encrypter encrypter)
        {
            // Opens the whole capacity for the writer stream. ActualSize is set to the real end
            // after the loop.
            outputPacket.ActualSize = outputPacket.Size;

            try
            {
                // Reader positions are relative to inputPacket.Position, so the buffer index used
                // below adds that base back.
                using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(inputPacket, inputPacket.Position, inputPacket.ActualSize - inputPacket.Position)))
                using (EndianBinaryWriter writer = new EndianBinaryWriter(new PacketBufferStream(outputPacket, outputPacket.Position, outputPacket.ActualSize - outputPacket.Position)))
                {
                    // The writer's positions are relative to the outputPacket.Position where
                    // writing began.
                    int startPosition = outputPacket.Position;

                    while (reader.Position < reader.BaseStream.Length)
                    {
                        // read nal unit length
                        var nalunitlen = reader.ReadInt32(nalUnitSize);

                        // write header to TargetStreamBuffer
                        writer.Write(1);

                        // write payload to TargetStreamBuffer
                        var nalt = inputPacket.Buffer[inputPacket.Position + (int)reader.Position];
                        // The NAL header is peeked straight from the input buffer without moving
                        // the reader. The payload copy then includes it.
                        NalUnitTypes nalUnitType = (NalUnitTypes)(nalt & 0x1F);

                        if (encrypter != null && nalUnitType >= NalUnitTypes.SliceNonIdr && nalUnitType <= NalUnitTypes.SliceIdr)
                        {
                            // use this buffer to hold encrypted frame data 
                            writer.Write(nalt);

                            // ActualSize is pointed at the writer's current end before
                            // DecryptFinal is handed outputPacket, and restored to Size
                            // afterwards. The writer then seeks past the count returned, so the
                            // next start code follows the decrypted bytes.
                            outputPacket.ActualSize = startPosition + (int)writer.Position;
                            int written = encrypter.DecryptFinal(inputPacket.Buffer, inputPacket.Position + (int)reader.Position + 1, nalunitlen - 1, outputPacket);
                            outputPacket.ActualSize = outputPacket.Size;
                            writer.Seek(written, SeekOrigin.Current);
                        }
                        else
                        {
                            // Copies the whole unit, header included, right after the start code.
                            writer.Write(inputPacket.Buffer, inputPacket.Position + (int)reader.Position, nalunitlen);
                        }

                        // advance positions
                        reader.Seek(nalunitlen, SeekOrigin.Current);
                    }

                    // Runs only when the whole input was consumed. After an exception Position
                    // keeps its start value, so the ActualSize set below drops all partial output.
                    outputPacket.Position = startPosition + (int)writer.Position;
                }
            }
            catch { }

            // The output then spans from 0 to the end of what was written.
            outputPacket.ActualSize = outputPacket.Position;
            outputPacket.Position = 0;
        }

        /// <summary>
        /// Same conversion without encryption, but inserts parameterSets before the first unit
        /// unless that unit is an SPS or PPS. parameterSets is written verbatim, so it must already
        /// carry start codes, like the output of GenerateAnnexBCodecPrivateData.
        /// </summary>
        public static void ConvertToAnnexBBitstream(PacketBuffer inputPacket, PacketBuffer outputPacket, int nalUnitSize, byte[] parameterSets)
        {
            outputPacket.ActualSize = outputPacket.Size;

            try
            {
                using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(inputPacket, inputPacket.Position, inputPacket.ActualSize - inputPacket.Position)))
                using (EndianBinaryWriter writer = new EndianBinaryWriter(new PacketBufferStream(outputPacket
                                                                                                                  , outputPacket.Position, outputPacket.ActualSize - outputPacket.Position)))
                {
                    bool parameterSetsWritten = false;

                    while (reader.Position < reader.BaseStream.Length)
                    {
                        var nalunitlen = reader.ReadInt32(nalUnitSize);
                        // Reads the header byte and steps back one byte, so the payload copy below
                        // still includes it.
                        var nalUnitType = (NalUnitTypes)(reader.ReadByte() & 0x1F);
                        reader.Seek(-1, SeekOrigin.Current);

                        // keyframes do not carry SPS & PPS in samples, check if they are already added
                        if (!parameterSetsWritten)
                        {
                            // SPS, PPS
                            if (nalUnitType == NalUnitTypes.Sps || nalUnitType == NalUnitTypes.Pps)
                            {
                                // Parameter sets already in the sample are kept, and nothing extra
                                // is inserted.
                                parameterSetsWritten = true;
                            }
                            // AUD
                            else if (nalUnitType != NalUnitTypes.AccessUnitDelimiter) // ignored by some decoders, so it is safe to drop now
                            {
                                // write SPS and PPS NALUs if haven't yet done that and the NALU is not AUD
                                writer.Write(parameterSets, 0, parameterSets.Length);
                                parameterSetsWritten = true;
                            }
                        }

                        // write header to TargetStreamBuffer
                        writer.Write(1);

                        // write payload to TargetStreamBuffer
                        writer.Write(inputPacket.Buffer, inputPacket.Position + (int)reader.Position, nalunitlen);

                        // advance positions
                        reader.Seek(nalunitlen, SeekOrigin.Current);
                    }

                    // Like the other overload, an exception leaves Position unchanged and the
                    // output empty from that point.
                    outputPacket.Position += (int)writer.Position;
                }
            }
            catch { }

            outputPacket.ActualSize = outputPacket.Position;
            outputPacket.Position = 0;
        }

        /// <summary>
        /// Walks the Annex B units in the range and returns true as soon as one is an SPS or PPS.
        /// It returns false when there is no start code or no such unit.
        /// </summary>
        public static bool HaveSpsPps(byte[] buffer, int offset, int length)
        {
            int endPosition = offset + length;

            // get the first NAL unit
            int startCodeSize = 0;

            // The first unit's type is taken from the byte after its start code. Each loop pass
            // then finds the next one while testing the current type.
            int position = FindNextStartCode(buffer, offset, length, out startCodeSize);

            if (position < 0) return false;

            position += startCodeSize;

            NalUnitTypes currentType = (NalUnitTypes)(buffer[position] & 0x1f);
            int currentLength = endPosition - position;

            // walk through the rest of NAL units
            while (currentLength > 0)
            {
                position = FindNextStartCode(buffer, position, endPosition - position, out startCodeSize);

                int nalUnitLength = 0;
                NalUnitTypes nextType = NalUnitTypes.Unspecified;

                if (position >= 0)
                {
                    nalUnitLength = position - (position - currentLength);

                    position += startCodeSize;
                    nextType = (NalUnitTypes)(buffer[position] & 0x1f);

                    currentLength = endPosition - position;
                }
                else
                {
                    nalUnitLength = currentLength;
                    currentLength = 0;
                }

                // The test is made for every unit, including the last, whose nextType is
                // Unspecified.
                if (currentType == NalUnitTypes.Sps || currentType == NalUnitTypes.Pps)
                {
                    return true;
                }

                currentType = nextType;
            }

            return false;
        }

        /// <summary>
        /// Searches the whole buffer.
        /// </summary>
        public static bool FindSpsPps(byte[] buffer, out byte[] sps, out byte[] pps)
        {
            return FindSpsPps(buffer, 0, buffer.Length, out sps, out pps);
        }

        /// <summary>
        /// Copies the first SPS and first PPS out of an Annex B stream or AVCC record, each
        /// starting at its NAL header byte. It returns false for a null or empty buffer, a missing
        /// start code, or an unknown first byte. True does not mean both were found: either out
        /// value may still be null.
        /// </summary>
        public static bool FindSpsPps(byte[] buffer, int offset, int length, out byte[] sps, out byte[] pps)
        {
            sps = null;
            pps = null;

            if (buffer == null || buffer.Length == 0) return false;

            switch (buffer[offset])
            {
                // AVCC
                case 0x01:
                    {
                        // Even an AVCC record too short to hold any set returns false.
                        if (length < 11) return false; // 4*n

                        // The low 5 bits of byte 5 give the SPS count.
                        int numberOfSpses = buffer[offset + 5] & 0x1F;

                        int index = offset + 6;

                        // this is SPS
                        for (int i = 0; i < numberOfSpses; i++)
                        {
                            int size = (buffer[index] * 256) + buffer[index + 1];

                            if (i == 0)
                            {
                                // The copy starts after the 2-byte length, so it includes the NAL
                                // header byte, as the Annex B branch does.
                                sps = new byte[size];
                                Array.Copy(buffer, index + 2, sps, 0, size);
                            }

                            index += 2 + size; // 2 for length, plus actual data

                            if (index >= buffer.Length) return true; // 4*n
                        }

                        // Stops with only the SPS when too few bytes remain for a PPS entry.
                        if (index + 3 >= buffer.Length) return true; // 4*n

                        // The PPS count byte directly follows the SPS entries.
                        int numberOfPpses = buffer[index++];

                        // this is PPS
                        for (int i = 0; i < numberOfPpses; i++)
                        {
                            int size = (buffer[index] * 256) + buffer[index + 1];

                            if (i == 0)
                            {
                                pps = new byte[size];
                                Array.Copy(buffer, index + 2, pps, 0, size);
                            }

                            index += 2 + size; // 2 for length, plus actual data

                            if (index >= buffer.Length) return true; // 4*n
                        }

                        break;
                    }
                // Annex B
                case 0x00:
                    {
                        // get the first NAL unit
                        int endPosition = offset + length;

                        int currentLength = length;
                        int startCodeSize = 0;

                        // Positions below point just past each start code, at the NAL header.
                        int currentPosition = FindNextStartCode(buffer, offset, length, out startCodeSize);

                        if (currentPosition < 0) return false;

                        currentPosition += startCodeSize;

                        NalUnitTypes currentType = (NalUnitTypes)(buffer[currentPosition] & 0x1f);
                        currentLength = endPosition - currentPosition;

                        // walk through the rest of NAL units
                        while (currentLength > 0)
                        {
                            int nextPosition = FindNextStartCode(buffer, currentPosition, endPosition - currentPosition, out startCodeSize);

                            int nalUnitLength = 0;
                            NalUnitTypes nextType = NalUnitTypes.Unspecified;

                            if (nextPosition >= 0)
                            {
                                // A unit runs from its header to the first zero byte of the next
                                // start code, so a 4-byte code's extra zero is not included.
                                nalUnitLength = nextPosition - currentPosition;

                                nextPosition += startCodeSize;
                                nextType = (NalUnitTypes)(buffer[nextPosition] & 0x1f);

                                currentLength = endPosition - nextPosition;
                            }
                            else
                            {
                                nalUnitLength = currentLength;
                                currentLength = 0;
                            }

                            // short circuit
                            switch (currentType)
                            {
                                case NalUnitTypes.Sps:
                                    // Only the first SPS and the first PPS are kept. Later ones
                                    // are skipped.
                                    if (sps == null)
                                    {
                                        sps = new byte[nalUnitLength];
                                        Array.Copy(buffer, currentPosition, sps, 0, nalUnitLength);
                                    }
                                    break;
                                case NalUnitTypes.Pps:
                                    if (pps == null)
                                    {
                                        pps = new byte[nalUnitLength];
                                        Array.Copy(buffer, currentPosition, pps, 0, nalUnitLength);
                                    }
                                    break;
                            }

                            currentPosition = nextPosition;
                            currentType = nextType;
                        }

                        break;
                    }
                default:
                    return false;
            }
            // Reached for Annex B input even when neither set was found.
            return true;
        }

        /// <summary>
        /// Returns a new array holding the range with each emulation-prevention byte removed.
        /// Example: 00 00 03 01 becomes 00 00 01, three bytes instead of four. Without any such
        /// byte the copy has the same length.
        /// </summary>
        public static byte[] RemoveForbiddenSequenceEmulation(byte[] sourceBuffer, int offset, int length)
        {
            byte[] buffer = new byte[length];

            int desiredLength = 0;
            int forbiddenSequencePosition = 0;
            int remainderLength = length;
            int remainderOffset = offset;

            // Each match gives the index of the 03 byte. The bytes before it are copied, and the
            // search resumes just past it, so 00 00 03 00 00 03 01 loses both 03 bytes.
            while ((forbiddenSequencePosition = findForbiddenSequenceEmulation(sourceBuffer, remainderOffset, remainderLength)) >= 0)
            {
                Array.Copy(sourceBuffer, remainderOffset, buffer, desiredLength, forbiddenSequencePosition - remainderOffset);
                desiredLength += forbiddenSequencePosition - remainderOffset;

                remainderOffset = forbiddenSequencePosition + 1;
                // Remaining length is measured from just after the removed byte to the end of the
                // original range.
                remainderLength = length + offset - forbiddenSequencePosition - 1;
            }

            if (remainderLength > 0)
            {
                Array.Copy(sourceBuffer, remainderOffset, buffer, desiredLength, remainderLength);
                desiredLength += remainderLength;
            }

            // Trims the array when bytes were removed, so its Length equals the RBSP size that the
            // parse guards use.
            if (desiredLength < length)
            {
                byte[] newbuffer = new byte[desiredLength];

                Array.Copy(buffer, 0, newbuffer, 0, desiredLength);

                buffer = newbuffer;
            }

            return buffer;
        }

        /// <summary>
        /// Lists each Annex B unit as "offset: type length bytes", joined by commas. The offset is
        /// that of the NAL header, and the length runs to the next start code. It returns an empty
        /// string when no start code is found.
        /// </summary>
        public static string PrintNalUnits(byte[] buffer, int offset, int length)
        {
            StringBuilder builder = new StringBuilder();

            int endPosition = offset + length;

            int currentLength = length;
            int startCodeSize = 0;

            int currentPosition = FindNextStartCode(buffer, offset, length, out startCodeSize);

            if (currentPosition < 0) return string.Empty;

            currentPosition += startCodeSize;

            NalUnitTypes currentType = (NalUnitTypes)(buffer[currentPosition] & 0x1f);
            currentLength = endPosition - currentPosition;

            // walk through the rest of NAL units
            while (currentLength > 0)
            {
                int nextPosition = FindNextStartCode(buffer, currentPosition, endPosition - currentPosition, out startCodeSize);

                int nalUnitLength = 0;

                NalUnitTypes nextType = NalUnitTypes.Unspecified;

                if (nextPosition >= 0)
                {
                    nalUnitLength = nextPosition - currentPosition;

                    nextPosition += startCodeSize;
                    nextType = (NalUnitTypes)(buffer[nextPosition] & 0x1f);

                    currentLength = endPosition - nextPosition;
                }
                else
                {
                    nalUnitLength = currentLength;
                    currentLength = 0;
                }

                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                // The interpolated string is already complete, so AppendFormat gets no arguments.
                builder.AppendFormat($"{currentPosition}: {currentType} {nalUnitLength} bytes");

                currentPosition = nextPosition;
                currentType = nextType;
            }

            return builder.ToString();
        }

        public static void DetectFrameType(PacketBuffer packetBuffer, out bool isKeyframe, out bool isCleanPoint)
        {
            isKeyframe = false;
            isCleanPoint = false;

            int startCodeSize = 0;
            int position = 0;
            if ((position = FindVideoStart(packetBuffer.Buffer, packetBuffer.Position, packetBuffer.ActualSize - packetBuffer.Position, out startCodeSize)) >= 0)
            {
                NalUnitTypes nalUnitType = (NalUnitTypes)(packetBuffer.Buffer[position + startCodeSize] & 0x1F);

                switch (nalUnitType)
                {
                    case NalUnitTypes.SliceNonIdr:
                        {
                            // The reader starts after the NAL header, where first_mb_in_slice and
                            // slice_type begin.
                            using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(packetBuffer, position + startCodeSize + 1, packetBuffer.ActualSize - (position + startCodeSize + 1))))
                            {
                                uint first_mb_in_slice = reader.ReadExpGolomb();
                                int slice_type = (int)reader.ReadExpGolomb();

                                switch (slice_type)
                                {
                                    case 2:
                                    case 4:
                                    case 7:
                                    case 9:
                                        isCleanPoint = true;
                                        break;
                                }
                            }
                            break;
                        }
                    case NalUnitTypes.SliceIdr:
                        {
                            isKeyframe = true;
                            isCleanPoint = true;
                            break;
                        }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads count scaling lists: indices 0..5 are 4x4 lists of 16 entries, and 6 and up are
        /// 8x8 lists of 64 entries. Each list is delta-coded from a start of 8. It returns true
        /// whenever no exception is thrown.
        /// </summary>
        private bool parseScalingListData(EndianBinaryReader reader, ScalingListData scalingListData, int count)
        {
            for (int i = 0; i < count; i++)
            {
                int scaling_list_present_flag = (int)reader.ReadBits(1);

                // The 8x8 arrays are indexed from 0, so list i maps to slot i - 6.
                if (i < 6)
                {
                    scalingListData.scaling_list_4x4_present_flag[i] = scaling_list_present_flag != 0;

                    if (scaling_list_present_flag != 0)
                    {
                        // Once nextScale reaches 0, no more deltas are read, and the rest of the
                        // list repeats the last value.
                        int lastScale = 8;
                        int nextScale = 8;

                        for (int j = 0; j < 16; j++)
                        {
                            if (nextScale != 0)
                            {
                                int delta_scale = reader.ReadSignedExpGolomb();
                                // Deltas wrap modulo 256. Example: lastScale 8 with delta 8 gives
                                // 16. With delta -16 it then gives 0, and every later entry stays
                                // 16.
                                nextScale = (lastScale + delta_scale + 256) % 256;
                                // Reassigned on each read, so it stays true only when the very
                                // first delta yields 0, after which reading stops.
                                scalingListData.UseDefaultScalingMatrix4x4Flag[i] = ((j == 0) && (nextScale == 0));
                            }

                            scalingListData.ScalingList4x4[i, j] = (nextScale == 0) ? lastScale : nextScale;
                            lastScale = scalingListData.ScalingList4x4[i, j];
                        }
                    }
                }
                else
                {
                    // The 8x8 lists follow the same delta rules over 64 entries.
                    scalingListData.scaling_list_8x8_present_flag[i - 6] = scaling_list_present_flag != 0;

                    if (scaling_list_present_flag != 0)
                    {
                        int lastScale = 8;
                        int nextScale = 8;

                        for (int j = 0; j < 64; j++)
                        {
                            if (nextScale != 0)
                            {
                                int delta_scale = reader.ReadSignedExpGolomb();
                                nextScale = (lastScale + delta_scale + 256) % 256;
                                scalingListData.UseDefaultScalingMatrix8x8Flag[i - 6] = ((j == 0) && (nextScale == 0));
                            }

                            scalingListData.ScalingList8x8[i - 6, j] = (nextScale == 0) ? lastScale : nextScale;
                            lastScale = scalingListData.ScalingList8x8[i - 6, j];
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the VUI into vuiParameters in stream order. It returns false only when an HRD
        /// section fails its cpb count check.
        /// </summary>
        private bool parseVuiParameters(EndianBinaryReader reader, VuiParameters vuiParameters)
        {
            vuiParameters.aspect_ratio_info_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.aspect_ratio_info_present_flag != 0)
            {
                vuiParameters.aspect_ratio_idc = (int)reader.ReadBits(8);

                // Indices 1..16 map to predefined sample aspect ratios. 255 reads an explicit
                // 16-bit width and height. Any other value leaves both 0, which AspectRatio
                // reports as 1.
                switch (vuiParameters.aspect_ratio_idc)
                {
                    case 1:
                        vuiParameters.sar_width = 1;
                        vuiParameters.sar_height = 1;
                        break;
                    case 2:
                        vuiParameters.sar_width = 12;
                        vuiParameters.sar_height = 11;
                        break;
                    case 3:
                        vuiParameters.sar_width = 10;
                        vuiParameters.sar_height = 11;
                        break;
                    case 4:
                        vuiParameters.sar_width = 16;
                        vuiParameters.sar_height = 11;
                        break;
                    case 5:
                        vuiParameters.sar_width = 40;
                        vuiParameters.sar_height = 33;
                        break;
                    case 6:
                        vuiParameters.sar_width = 24;
                        vuiParameters.sar_height = 11;
                        break;
                    case 7:
                        vuiParameters.sar_width = 20;
                        vuiParameters.sar_height = 11;
                        break;
                    case 8:
                        vuiParameters.sar_width = 32;
                        vuiParameters.sar_height = 11;
                        break;
                    case 9:
                        vuiParameters.sar_width = 80;
                        vuiParameters.sar_height = 33;
                        break;
                    case 10:
                        vuiParameters.sar_width = 18;
                        vuiParameters.sar_height = 11;
                        break;
                    case 11:
                        vuiParameters.sar_width = 15;
                        vuiParameters.sar_height = 11;
                        break;
                    case 12:
                        vuiParameters.sar_width = 64;
                        vuiParameters.sar_height = 33;
                        break;
                    case 13:
                        vuiParameters.sar_width = 160;
                        vuiParameters.sar_height = 99;
                        break;
                    case 14:
                        vuiParameters.sar_width = 4;
                        vuiParameters.sar_height = 3;
                        break;
                    case 15:
                        vuiParameters.sar_width = 3;
                        vuiParameters.sar_height = 2;
                        break;
                    case 16:
                        vuiParameters.sar_width = 2;
                        vuiParameters.sar_height = 1;
                        break;
                    case 255:
                        vuiParameters.sar_width = (int)reader.ReadBits(16);
                        vuiParameters.sar_height = (int)reader.ReadBits(16);
                        break;
                }
            }

            vuiParameters.overscan_info_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.overscan_info_present_flag != 0)
            {
                vuiParameters.overscan_appropriate_flag = (int)reader.ReadBits(1);
            }

            vuiParameters.video_signal_type_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.video_signal_type_present_flag != 0)
            {
                vuiParameters.video_format = (int)reader.ReadBits(3);
                vuiParameters.video_full_range_flag = (int)reader.ReadBits(1);

                vuiParameters.colour_description_present_flag = (int)reader.ReadBits(1);

                if (vuiParameters.colour_description_present_flag != 0)
                {
                    vuiParameters.colour_primaries = (int)reader.ReadBits(8);
                    vuiParameters.transfer_characteristics = (int)reader.ReadBits(8);
                    vuiParameters.matrix_coefficients = (int)reader.ReadBits(8);
                }
            }

            vuiParameters.chroma_loc_info_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.chroma_loc_info_present_flag != 0)
            {
                vuiParameters.chroma_sample_loc_type_top_field = reader.ReadExpGolomb();
                vuiParameters.chroma_sample_loc_type_bottom_field = reader.ReadExpGolomb();
            }

            vuiParameters.timing_info_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.timing_info_present_flag != 0)
            {
                // Both 32-bit timing fields are assembled from two 16-bit reads, high half first.
                vuiParameters.num_units_in_tick = (uint)(reader.ReadBits(16) << 16 | reader.ReadBits(16));
                vuiParameters.time_scale = (uint)(reader.ReadBits(16) << 16 | reader.ReadBits(16));
                vuiParameters.fixed_frame_rate_flag = (int)reader.ReadBits(1);
            }

            vuiParameters.nal_hrd_parameters_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.nal_hrd_parameters_present_flag != 0)
            {
                // The computed NAL schedule bitrates go into nalBitRateComputed for Bitrate.
                if (!parseHrdParameters(reader, vuiParameters.nal_hrd_parameters, nalBitRateComputed))
                    return false;
            }

            vuiParameters.vcl_hrd_parameters_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.vcl_hrd_parameters_present_flag != 0)
            {
                if (!parseHrdParameters(reader, vuiParameters.vcl_hrd_parameters, vclBitRateComputed))
                    return false;
            }

            // low_delay_hrd_flag exists only when at least one HRD section was present.
            if (vuiParameters.nal_hrd_parameters_present_flag != 0 || vuiParameters.vcl_hrd_parameters_present_flag != 0)
            {
                vuiParameters.low_delay_hrd_flag = (int)reader.ReadBits(1);
            }

            vuiParameters.pic_struct_present_flag = (int)reader.ReadBits(1);
            // The restriction fields, including max_num_reorder_frames used by
            // TryGetReorderingQueueDepth, are present only when this flag is set.
            vuiParameters.bitstream_restriction_flag = (int)reader.ReadBits(1);

            if (vuiParameters.bitstream_restriction_flag!= 0)
            {
                vuiParameters.motion_vectors_over_pic_boundaries_flag = (int)reader.ReadBits(1);
                vuiParameters.max_bytes_per_pic_denom = reader.ReadExpGolomb();
                vuiParameters.max_bits_per_mb_denom = reader.ReadExpGolomb();
                vuiParameters.log2_max_mv_length_horizontal = reader.ReadExpGolomb();
                vuiParameters.log2_max_mv_length_vertical = reader.ReadExpGolomb();
                vuiParameters.max_num_reorder_frames = reader.ReadExpGolomb();
                vuiParameters.max_dec_frame_buffering = reader.ReadExpGolomb();
            }
            return true;
        }

        /// <summary>
        /// Reads one HRD section and appends one computed bitrate per CPB schedule to
        /// bitrateComputedValues. It returns false when cpb_cnt_minus1 exceeds 32.
        /// </summary>
        private bool parseHrdParameters(EndianBinaryReader reader, HrdParameters hrdParameters, List<int> bitrateComputedValues)
        {
            hrdParameters.cpb_cnt_minus1 = reader.ReadExpGolomb();

            if (hrdParameters.cpb_cnt_minus1 > 32) return false;

            hrdParameters.bit_rate_scale = (int)reader.ReadBits(4);
            hrdParameters.cpb_size_scale = (int)reader.ReadBits(4);

            // Loops over cpb_cnt_minus1 + 1 schedules, each with bitrate, buffer size and CBR
            // flag.
            for (int i = 0; i <= (long)hrdParameters.cpb_cnt_minus1; i++)
            {
                hrdParameters.bit_rate_value_minus1[i] = reader.ReadExpGolomb();
                hrdParameters.cpb_size_value_minus1[i] = reader.ReadExpGolomb();
                hrdParameters.cbr_flag[i] = (int)reader.ReadBits(1);

                // Example: bit_rate_value_minus1 1562 with bit_rate_scale 4 gives 1563 * 2^10 =
                // 1600512 bits per second.
                int computedValue = (int)((hrdParameters.bit_rate_value_minus1[i] + 1) * Math.Pow(2, 6 + hrdParameters.bit_rate_scale));
                // (17)
                // BitRate[ SchedSelIdx ] = ( bit_rate_value_minus1[ SchedSelIdx ] + 1 ) * 2 ( 6 + bit_rate_scale )

                bitrateComputedValues.Add(computedValue);
            }

            // Four 5-bit length fields close the section.
            hrdParameters.initial_cpb_removal_delay_length_minus1 = (int)reader.ReadBits(5);
            hrdParameters.cpb_removal_delay_length_minus1 = (int)reader.ReadBits(5);
            hrdParameters.dpb_output_delay_length_minus1 = (int)reader.ReadBits(5);
            hrdParameters.time_offset_length = (int)reader.ReadBits(5);

            return true;
        }

        /// <summary>
        /// Returns the index of the 03 byte in the first 00 00 03 0x (x from 0 to 3) pattern in the
        /// range, or -1.
        /// </summary>
        private static int findForbiddenSequenceEmulation(byte[] buf, int offset, int length)
        {
            int offsetBegin = offset;

            // A pattern needs four bytes, so a 00 00 03 at the very end of the range is not
            // matched and stays.
            while (offsetBegin + 3 < offset + length)
            {
                if (buf[offsetBegin] == 0x00 && buf[offsetBegin + 1] == 0x00 && buf[offsetBegin + 2] == 0x03 && (buf[offsetBegin + 3] == 0x00 || buf[offsetBegin + 3] == 0x01 || buf[offsetBegin + 3] == 0x02 || buf[offsetBegin + 3] == 0x03))
                {
                    // return position of emulation sequence
                    return offsetBegin + 2;
                }

                offsetBegin++;
            }

          return -1;
        }
        
        /// <summary>
        /// Checks that what follows the last syntax element is a 1 bit, zero bits to the byte
        /// boundary, and then only zero bytes. An empty remainder fails.
        /// </summary>
        private bool checkRbspTrailingBits(EndianBinaryReader reader)
        {
            if (reader.Position >= reader.BaseStream.Length) return false;

            // first bit should be 1
            if (reader.ReadBits(1) != 1) return false;

            // then until byte boundary we need have all zeroes
            if (reader.BitPosition > 0)
            {
                // Consumes the remaining bits of the current byte, 8 minus the bit offset within
                // it.
                var d = reader.ReadBits(8 - reader.BitPosition);
                if (d != 0) return false;
            }

            // and the rest of the data should be all zeroes
            while (reader.Position < reader.BaseStream.Length)
            {
                byte d = reader.ReadByte();
                if (d != 0) return false;
            }

            return true;
        }

        /// <summary>
        /// Scans backward from the end of the data over zero bits to the last 1 bit, the RBSP stop
        /// bit. It reports whether the current read position lies before it, then restores the
        /// position.
        /// </summary>
        private bool moreRbspData(EndianBinaryReader reader)
        {
            long startPosition = reader.FullBitPosition;

            reader.SeekBits(1, SeekOrigin.End);
            // fast forward until the first non-zero byte
            while (reader.ReadBits(1) == 0) reader.SeekBits(-2, SeekOrigin.Current);
            // Steps back onto the 1 bit just read, so its own offset is what gets compared.
            reader.SeekBits(-1, SeekOrigin.Current);

            // Sitting exactly on the stop bit means no syntax data is left.
            bool result = startPosition < reader.FullBitPosition;

            reader.SeekBits(startPosition, SeekOrigin.Begin);

            // assume there is no more data in the RBSP if we are in the last byte of it
            return result;
        }

        /// <summary>
        /// Crop unit width in luma samples: SubWidthC for the ChromaArrayType, which is 0 when
        /// colour planes are coded separately. Example: 4:2:0 gives 2.
        /// </summary>
        private int getCropUnitX()
        {
            uint chromaArrayType = 0;

            if (sps.separate_colour_plane_flag == 0)
                chromaArrayType = sps.chroma_format_idc;

            return Avc_SubWidthC[chromaArrayType];
        }

        /// <summary>
        /// Crop unit height: SubHeightC for the ChromaArrayType, doubled when fields are possible.
        /// Example: 4:2:0 progressive gives 2, and 4:2:0 with frame_mbs_only_flag 0 gives 4.
        /// </summary>
        private int getCropUnitY()
        {
            uint chromaArrayType = 0;

            if (sps.separate_colour_plane_flag == 0)
                chromaArrayType = sps.chroma_format_idc;

            return Avc_SubHeightC[chromaArrayType] * (2 - sps.frame_mbs_only_flag);
        }

        #endregion

        #region Nested type: HrdParameters

        /// <summary>
        /// Scaling lists for one SPS or PPS. There are six slots each for 4x4 and 8x8 lists, so up
        /// to 12 lists fit, and slots not present in the stream keep zeros.
        /// </summary>
        public class ScalingListData
        {
            public bool[] scaling_list_4x4_present_flag = new bool[6];
            public int[,] ScalingList4x4 = new int[6, 16];
            public bool[] UseDefaultScalingMatrix4x4Flag = new bool[6];

            public bool[] scaling_list_8x8_present_flag = new bool[6];
            public int[,] ScalingList8x8 = new int[6, 64];
            public bool[] UseDefaultScalingMatrix8x8Flag = new bool[6];
        }

        /// <summary>
        /// One HRD section, sized for 32 CPB schedules. cpb_cnt_minus1 says how many entries were
        /// filled.
        /// </summary>
        public class HrdParameters
        {
            public uint cpb_cnt_minus1;
            public int bit_rate_scale;
            public int cpb_size_scale;
            public uint[] bit_rate_value_minus1 = new uint[32];
            public uint[] cpb_size_value_minus1 = new uint[32];
            public int[] cbr_flag = new int[32];

            public int initial_cpb_removal_delay_length_minus1;
            public int cpb_removal_delay_length_minus1;
            public int dpb_output_delay_length_minus1;
            public int time_offset_length;
        }

        #endregion

        #region Nested type: VuiParameters

        /// <summary>
        /// Parsed VUI fields, named after the syntax elements. Fields not present in the stream
        /// keep 0.
        /// </summary>
        public class VuiParameters
        {
            public int aspect_ratio_info_present_flag;
            public int aspect_ratio_idc;
            public int sar_width;
            public int sar_height;
            public int overscan_info_present_flag;
            public int overscan_appropriate_flag;
            public int video_signal_type_present_flag;
            public int video_format;
            public int video_full_range_flag;
            public int colour_description_present_flag;
            public int colour_primaries;
            public int transfer_characteristics;
            public int matrix_coefficients;
            public int chroma_loc_info_present_flag;
            public uint chroma_sample_loc_type_top_field;
            public uint chroma_sample_loc_type_bottom_field;
            public int timing_info_present_flag;
            public uint num_units_in_tick;
            public uint time_scale;
            public int fixed_frame_rate_flag;
            public int nal_hrd_parameters_present_flag;
            /// <summary>
            /// Always instantiated, so Bitrate and the parser can use it whether or not the section
            /// was present.
            /// </summary>
            public HrdParameters nal_hrd_parameters = new HrdParameters();
            public int vcl_hrd_parameters_present_flag;
            public HrdParameters vcl_hrd_parameters = new HrdParameters();
            public int low_delay_hrd_flag;
            public int pic_struct_present_flag;
            public int bitstream_restriction_flag;
            public int motion_vectors_over_pic_boundaries_flag;
            public uint max_bytes_per_pic_denom;
            public uint max_bits_per_mb_denom;
            public uint log2_max_mv_length_horizontal;
            public uint log2_max_mv_length_vertical;
            public uint max_num_reorder_frames;
            public uint max_dec_frame_buffering;
        }

        #endregion

        #region Nested type: Sps

        /// <summary>
        /// Parsed SPS fields, named after the syntax elements. vui_parameters is always
        /// instantiated, so properties read zeros from it when no VUI was sent.
        /// </summary>
        public class Sps
        {
            public int profile_idc;
            public int constraint_set0_flag;
            public int constraint_set1_flag;
            public int constraint_set2_flag;
            public int constraint_set3_flag;
            public int constraint_set4_flag;
            public int constraint_set5_flag;
            public int reserved_zero_2bits;
            public int level_idc;
            public uint seq_parameter_set_id;
            public uint chroma_format_idc;
            public int separate_colour_plane_flag;
            public uint bit_depth_luma_minus8;
            public uint bit_depth_chroma_minus8;
            public int qpprime_y_zero_transform_bypass_flag;
            public int seq_scaling_matrix_present_flag;
            public ScalingListData seq_scaling_list = new ScalingListData();
            public uint log2_max_frame_num_minus4;
            public uint pic_order_cnt_type;
            public uint log2_max_pic_order_cnt_lsb_minus4;
            public int delta_pic_order_always_zero_flag;
            public int offset_for_non_ref_pic;
            public int offset_for_top_to_bottom_field;
            public uint num_ref_frames_in_pic_order_cnt_cycle;
            /// <summary>
            /// Allocated only when pic_order_cnt_type is 1 with a non-zero cycle count. Otherwise
            /// it stays null.
            /// </summary>
            public int[] offset_for_ref_frame;
            public uint max_num_ref_frames;
            public int gaps_in_frame_num_value_allowed_flag;
            public uint pic_width_in_mbs_minus1;
            public uint pic_height_in_map_units_minus1;
            public int frame_mbs_only_flag;
            public int mb_adaptive_frame_field_flag;
            public int direct_8x8_inference_flag;
            public int frame_cropping_flag;
            public uint frame_crop_left_offset;
            public uint frame_crop_right_offset;
            public uint frame_crop_top_offset;
            public uint frame_crop_bottom_offset;
            public int vui_parameters_present_flag;
            public VuiParameters vui_parameters = new VuiParameters();
        }

        #endregion

        #region Nested type: Pps

        /// <summary>
        /// Parsed PPS fields, named after the syntax elements. The slice-group arrays stay null
        /// unless the matching map type was parsed.
        /// </summary>
        public class Pps
        {
            public uint pic_parameter_set_id;
            public uint seq_parameter_set_id;
            public int entropy_coding_mode_flag;
            public int bottom_field_pic_order_in_frame_present_flag;
            public uint num_slice_groups_minus1;
            public uint slice_group_map_type;
            public uint[] run_length_minus1;
            public uint[] top_left;
            public uint[] bottom_right;
            public int slice_group_change_direction_flag;
            public uint slice_group_change_rate_minus1;
            public uint pic_size_in_map_units_minus1;
            public int[] slice_group_id;
            public uint num_ref_idx_l0_default_active_minus1;
            public uint num_ref_idx_l1_default_active_minus1;
            public int weighted_pred_flag;
            public int weighted_bipred_idc;
            public int pic_init_qp_minus26;
            public int pic_init_qs_minus26;
            public int chroma_qp_index_offset;
            public int deblocking_filter_control_present_flag;
            public int constrained_intra_pred_flag;
            public int redundant_pic_cnt_present_flag;
            public int transform_8x8_mode_flag;
            public int pic_scaling_matrix_present_flag;
            public ScalingListData pic_scaling_list = new ScalingListData();
            public int second_chroma_qp_index_offset;
        }

        #endregion
    }
}
