/*
 * Parses HEVC parameter sets and slice headers, and converts HEVC data between the decoder
 * configuration record, Annex B start-code framing and length-prefixed framing. Parse finds each
 * VPS, SPS or PPS, strips emulation prevention bytes into a locked PacketBuffer, and decodes the
 * fields bit by bit with EndianBinaryReader and the private parse helpers. The results are kept in
 * the vps, sps and pps fields. The properties, ParseSliceSegmentHeader and ToBucketMediaType read
 * those fields, so Parse must run first. The static members use no instance state: they build
 * CodecPrivateData, locate start codes and IRAP pictures, and reframe packets.
 */
namespace VAST.Codecs.H265
{
    using System;
    using System.IO;
    using System.Text;
    using VAST.Common;
    using VAST.Media;

    /// <summary>
    /// Holds the most recently parsed VPS, SPS and PPS and derives stream properties from them. The
    /// static members work only on the byte arrays and PacketBuffers passed to them and never touch
    /// these fields.
    /// </summary>
    public class ConfigurationParser
    {
        #region AVC_SPS

        /// <summary>
        /// Per-sub-layer copy of the profile fields. parseProfileTierLevel creates an instance only
        /// for sub-layers whose sub_layer_profile_present_flag is set, so the other slots of the
        /// parent array stay null.
        /// </summary>
        public class SublayerProfileTierLevel_t
        {
            public int sub_layer_profile_space;
            public int sub_layer_tier_flag;
            public int sub_layer_profile_idc;
            /// <summary>
            /// One entry per compatibility flag, stored in the order the 32 bits are read from the
            /// bitstream.
            /// </summary>
            public int[] sub_layer_profile_compatibility_flag = new int[32];
            public int sub_layer_progressive_source_flag;
            public int sub_layer_interlaced_source_flag;
            public int sub_layer_non_packed_constraint_flag;
            public int sub_layer_frame_only_constraint_flag;
            public int sub_layer_max_12bit_constraint_flag;
            public int sub_layer_max_10bit_constraint_flag;
            public int sub_layer_max_8bit_constraint_flag;
            public int sub_layer_max_422chroma_constraint_flag;
            public int sub_layer_max_420chroma_constraint_flag;
            public int sub_layer_max_monochrome_constraint_flag;
            public int sub_layer_intra_constraint_flag;
            public int sub_layer_one_picture_only_constraint_flag;
            public int sub_layer_lower_bit_rate_constraint_flag;
            public int sub_layer_inbld_flag;
        }

        /// <summary>
        /// Profile, tier and level syntax shared by Vps_t and Sps_t. Both fill it through
        /// parseProfileTierLevel with the profile part always present.
        /// </summary>
        public class ProfileTierLevel_t
        {
            public int general_profile_space;
            public int general_tier_flag;
            public int general_profile_idc;
            /// <summary>
            /// Entry j holds the j-th flag read. ToBucketMediaType places entry j into bit j of the
            /// number it prints.
            /// </summary>
            public int[] general_profile_compatibility_flag = new int[32];
            public int general_progressive_source_flag;
            public int general_interlaced_source_flag;
            public int general_non_packed_constraint_flag;
            public int general_frame_only_constraint_flag;
            public int general_max_12bit_constraint_flag;
            public int general_max_10bit_constraint_flag;
            public int general_max_8bit_constraint_flag;
            public int general_max_422chroma_constraint_flag;
            public int general_max_420chroma_constraint_flag;
            public int general_max_monochrome_constraint_flag;
            public int general_intra_constraint_flag;
            public int general_one_picture_only_constraint_flag;
            public int general_lower_bit_rate_constraint_flag;
            public int general_inbld_flag;
            public int general_level_idc;
            /// <summary>
            /// The six raw bytes that start at the progressive source flag and end at the inbld
            /// flag. parseProfileTierLevel rewinds and reads them a second time after decoding the
            /// individual flags, and ToBucketMediaType prints them in hex.
            /// </summary>
            public byte[] general_constraints = new byte[6];
            /// <summary>
            /// Eight slots, because the sub-layer count minus one is a 3-bit value of at most 7.
            /// Only indices below maxNumSubLayersMinus1 are filled; the highest sub-layer uses the
            /// general fields.
            /// </summary>
            public int[] sub_layer_profile_present_flag = new int[8];
            public int[] sub_layer_level_present_flag = new int[8];
            public SublayerProfileTierLevel_t[] SublayerProfileTierLevel = new SublayerProfileTierLevel_t[8];
            public int[] sub_layer_level_idc = new int[8];
        };

        /// <summary>
        /// Indexed by [sizeId, matrixId]. For sizeId 3 only matrixId 0 and 3 are visited. The dc
        /// coefficient array is indexed by sizeId - 2, so only its rows 0 and 1 are ever written.
        /// </summary>
        public class ScalingListData_t
        {
            public int[,] scaling_list_pred_mode_flag = new int[4, 6];
            public uint[,] scaling_list_pred_matrix_id_delta = new uint[4, 6];
            public int[,] scaling_list_dc_coef_minus8 = new int[4, 6];
            /// <summary>
            /// Room for up to 64 coefficients per list. A sizeId 0 list fills only the first 16.
            /// </summary>
            public int[,,] ScalingList = new int[4, 6, 64];
        };

        /// <summary>
        /// One short-term reference picture set, coded in one of two forms. A predicted set uses
        /// inter_ref_pic_set_prediction_flag, the delta fields and the used/use_delta arrays. An
        /// explicit set uses the s0/s1 arrays. Arrays that belong to the form not used stay null.
        /// </summary>
        public class ShortTermReferencePictureSet_t
        {
            public int inter_ref_pic_set_prediction_flag;
            public uint delta_idx_minus1;
            public int delta_rps_sign;
            public uint abs_delta_rps_minus1;
            public int[] used_by_curr_pic_flag;
            public int[] use_delta_flag;

            public uint num_negative_pics;
            public uint num_positive_pics;
            public uint[] delta_poc_s0_minus1;
            public int[] used_by_curr_pic_s0_flag;
            public uint[] delta_poc_s1_minus1;
            public int[] used_by_curr_pic_s1_flag;

            /// <summary>
            /// For an explicit set this is negatives plus positives. For a predicted set it counts
            /// the entries flagged used_by_curr_pic or use_delta. A later set that predicts from
            /// this one reads num_delta_pocs + 1 flag entries.
            /// </summary>
            public uint num_delta_pocs;
        };

        /// <summary>
        /// Per-CPB values for one sub-layer. Each array has cpb_cnt_minus1 + 1 entries. The two _du
        /// arrays are allocated only when sub-picture HRD parameters are present, otherwise they
        /// stay null.
        /// </summary>
        public class SubLayerHrdParameters_t
        {
            public uint[] bit_rate_value_minus1;
            public uint[] cpb_size_value_minus1;
            public uint[] cpb_size_du_value_minus1;
            public uint[] bit_rate_du_value_minus1;
            public int[] cbr_flag;
        };

        /// <summary>
        /// Array fields are indexed by sub-layer, with 8 slots to match the 3-bit maximum sub-layer
        /// field. The NAL and VCL sub-layer entries stay null unless their present flag is set.
        /// </summary>
        public class HrdParameters_t
        {
            public int nal_hrd_parameters_present_flag;
            public int vcl_hrd_parameters_present_flag;
            public int sub_pic_hrd_params_present_flag;
            public int tick_divisor_minus2;
            public int du_cpb_removal_delay_increment_length_minus1;
            public int sub_pic_cpb_params_in_pic_timing_sei_flag;
            public int dpb_output_delay_du_length_minus1;
            public int bit_rate_scale;
            public int cpb_size_scale;
            public int cpb_size_du_scale;
            public int initial_cpb_removal_delay_length_minus1;
            public int au_cpb_removal_delay_length_minus1;
            public int dpb_output_delay_length_minus1;

            public int[] fixed_pic_rate_general_flag = new int[8];
            public int[] fixed_pic_rate_within_cvs_flag = new int[8];
            public uint[] elemental_duration_in_tc_minus1 = new uint[8];
            public int[] low_delay_hrd_flag = new int[8];
            public uint[] cpb_cnt_minus1 = new uint[8];
            public SubLayerHrdParameters_t[] sub_layer_nal_hrd_parameters = new SubLayerHrdParameters_t[8];
            public SubLayerHrdParameters_t[] sub_layer_vcl_hrd_parameters = new SubLayerHrdParameters_t[8];
        };

        /// <summary>
        /// sar_width and sar_height are set in one of two ways: from the aspect_ratio_idc table in
        /// parseVuiParameters, or read directly when the idc is 255. For any other idc both stay 0,
        /// and AspectRatio then reports 1:1.
        /// </summary>
        public class VuiParameters_t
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
            public int matrix_coeffs;
            public int chroma_loc_info_present_flag;
            public uint chroma_sample_loc_type_top_field;
            public uint chroma_sample_loc_type_bottom_field;
            public int neutral_chroma_indication_flag;
            public int field_seq_flag;
            public int frame_field_info_present_flag;
            public int default_display_window_flag;
            public uint def_disp_win_left_offset;
            public uint def_disp_win_right_offset;
            public uint def_disp_win_top_offset;
            public uint def_disp_win_bottom_offset;
            public int vui_timing_info_present_flag;
            public uint vui_num_units_in_tick;
            public uint vui_time_scale;
            public int vui_poc_proportional_to_timing_flag;
            public uint vui_num_ticks_poc_diff_one_minus1;
            public int vui_hrd_parameters_present_flag;
            public HrdParameters_t hrd_parameters = new HrdParameters_t();
            public int bitstream_restriction_flag;
            public int tiles_fixed_structure_flag;
            public int motion_vectors_over_pic_boundaries_flag;
            public int restricted_ref_pic_lists_flag;
            public uint min_spatial_segmentation_idc;
            public uint max_bytes_per_pic_denom;
            public uint max_bits_per_min_cu_denom;
            public uint log2_max_mv_length_horizontal;
            public uint log2_max_mv_length_vertical;
        };

        public class SpsRangeExtension_t
        {
            public int transform_skip_rotation_enabled_flag;
            public int transform_skip_context_enabled_flag;
            public int implicit_rdpcm_enabled_flag;
            public int explicit_rdpcm_enabled_flag;
            public int extended_precision_processing_flag;
            public int intra_smoothing_disabled_flag;
            public int high_precision_offsets_enabled_flag;
            public int persistent_rice_adaptation_enabled_flag;
            public int cabac_bypass_alignment_enabled_flag;
        };
        public class SpsMultilayerExtension_t
        {
            public int inter_view_mv_vert_constraint_flag;
        };

        /// <summary>
        /// hrd_layer_set_idx, cprms_present_flag and hrd_parameters are sized from
        /// vps_num_hrd_parameters. They stay null when the VPS has no timing info.
        /// </summary>
        public class Vps_t
        {
            public int vps_video_parameter_set_id;
            public int vps_base_layer_internal_flag;
            public int vps_base_layer_available_flag;
            public int vps_max_layers_minus1;
            public int vps_max_sub_layers_minus1;
            public int vps_temporal_id_nesting_flag;
            public ProfileTierLevel_t profile_tier_level = new ProfileTierLevel_t();
            public int vps_sub_layer_ordering_info_present_flag;
            public uint[] vps_max_dec_pic_buffering_minus1 = new uint[8];
            public uint[] vps_max_num_reorder_pics = new uint[8];
            public uint[] vps_max_latency_increase_plus1 = new uint[8];
            public int vps_max_layer_id;
            public uint vps_num_layer_sets_minus1;
            /// <summary>
            /// Dimensions are [vps_num_layer_sets_minus1 + 1, vps_max_layer_id + 1]. Row 0 is never
            /// read from the bitstream and stays all false.
            /// </summary>
            public bool[,] layer_id_included_flag;
            public int vps_timing_info_present_flag;
            public uint vps_num_units_in_tick;
            public uint vps_time_scale;
            public int vps_poc_proportional_to_timing_flag;
            public uint vps_num_ticks_poc_diff_one_minus1;
            public uint vps_num_hrd_parameters;
            public uint[] hrd_layer_set_idx;
            public int[] cprms_present_flag;
            public HrdParameters_t[] hrd_parameters;
            public int vps_extension_present_flag;
        };

        /// <summary>
        /// Sequence parameter set as decoded by ParseSps. Nested objects are created up front, so
        /// VUI and extension fields read as 0 when the stream omits them.
        /// </summary>
        public class Sps_t
        {
            public int sps_video_parameter_set_id;
            public int sps_max_sub_layers_minus1;
            public int sps_temporal_id_nesting_flag;
            public ProfileTierLevel_t profile_tier_level = new ProfileTierLevel_t();
            public uint sps_seq_parameter_set_id;
            public uint chroma_format_idc;
            public int separate_colour_plane_flag;
            public uint pic_width_in_luma_samples;
            public uint pic_height_in_luma_samples;
            public int conformance_window_flag;
            public uint conf_win_left_offset;
            public uint conf_win_right_offset;
            public uint conf_win_top_offset;
            public uint conf_win_bottom_offset;
            public uint bit_depth_luma_minus8;
            public uint bit_depth_chroma_minus8;
            public uint log2_max_pic_order_cnt_lsb_minus4;
            public int sps_sub_layer_ordering_info_present_flag;
            public uint[] sps_max_dec_pic_buffering_minus1 = new uint[8];
            public uint[] sps_max_num_reorder_pics = new uint[8];
            public uint[] sps_max_latency_increase_plus1 = new uint[8];
            public uint log2_min_luma_coding_block_size_minus3;
            public uint log2_diff_max_min_luma_coding_block_size;
            public uint log2_min_luma_transform_block_size_minus2;
            public uint log2_diff_max_min_luma_transform_block_size;
            public uint max_transform_hierarchy_depth_inter;
            public uint max_transform_hierarchy_depth_intra;
            public int scaling_list_enabled_flag;
            public int sps_scaling_list_data_present_flag;
            public ScalingListData_t scaling_list_data = new ScalingListData_t();
            public int amp_enabled_flag;
            public int sample_adaptive_offset_enabled_flag;
            public int pcm_enabled_flag;
            public int pcm_sample_bit_depth_luma_minus1;
            public int pcm_sample_bit_depth_chroma_minus1;
            public uint log2_min_pcm_luma_coding_block_size_minus3;
            public uint log2_diff_max_min_pcm_luma_coding_block_size;
            public int pcm_loop_filter_disabled_flag;
            public uint num_short_term_ref_pic_sets;
            /// <summary>
            /// Null when num_short_term_ref_pic_sets is 0. Otherwise it has one entry per set, and
            /// an entry may predict from an earlier one.
            /// </summary>
            public ShortTermReferencePictureSet_t[] st_ref_pic_set;
            public int long_term_ref_pics_present_flag;
            public uint num_long_term_ref_pics_sps;
            /// <summary>
            /// Both long-term arrays stay null unless long-term pictures are present with a
            /// non-zero count.
            /// </summary>
            public int[] lt_ref_pic_poc_lsb_sps;
            public int[] used_by_curr_pic_lt_sps_flag;
            public int sps_temporal_mvp_enabled_flag;
            public int strong_intra_smoothing_enabled_flag;
            public int vui_parameters_present_flag;
            public VuiParameters_t vui_parameters = new VuiParameters_t();
            public int sps_extension_present_flag;
            public int sps_range_extension_flag;
            public int sps_multilayer_extension_flag;
            public int sps_extension_6bits;
            public SpsRangeExtension_t sps_range_extension = new SpsRangeExtension_t();
            public SpsMultilayerExtension_t sps_multilayer_extension = new SpsMultilayerExtension_t();
        };

        /// <summary>
        /// Only the leading PPS fields that ParseSliceSegmentHeader needs to walk a slice header.
        /// </summary>
        public class Pps_t
        {
            public uint pps_pic_parameter_set_id;
            public uint pps_seq_parameter_set_id;
            public int dependent_slice_segments_enabled_flag;
            public int output_flag_present_flag;
            public int num_extra_slice_header_bits;
        };

        /// <summary>
        /// Slice header fields up to slice_pic_order_cnt_lsb. Any field the header does not carry
        /// keeps 0.
        /// </summary>
        public class SliceSegmentHeader_t
        {
            public int first_slice_segment_in_pic_flag;
            public int no_output_of_prior_pics_flag;
            public uint slice_pic_parameter_set_id;
            public int dependent_slice_segment_flag;
            public int slice_segment_address;
            public int slice_reserved_flag;
            public uint slice_type;
            public int pic_output_flag;
            public int colour_plane_id;
            public int slice_pic_order_cnt_lsb;
        };

        /// <summary>
        /// Indexed by chroma format. Index 1 (4:2:0) gives 2 by 2, index 2 (4:2:2) gives 2 by 1,
        /// and index 3 (4:4:4) gives 1 by 1, so the tables convert conformance window offsets from
        /// chroma to luma samples.
        /// </summary>
        private static readonly int[] Hevc_SubWidthC = { 1, 2, 2, 1 };
        private static readonly int[] Hevc_SubHeightC = { 1, 2, 1, 1 };
        /// <summary>
        /// Written only by Parse, and only for the kind of set it decodes. Each field is null until
        /// then, so members that dereference it throw a NullReferenceException if used first.
        /// </summary>
        private Vps_t vps = null;
        private Sps_t sps = null;
        private Pps_t pps = null;

        public ConfigurationParser()
        {
        }

        /// <summary>
        /// Horizontal chroma factor from the SPS. When separate_colour_plane_flag is set the index
        /// is forced to 3, whose entry is 1 in both tables. chroma_format_idc is at most 3, because
        /// ParseSps rejects larger values.
        /// </summary>
        private int subWidthC
        {
            get
            {
                uint chromaArrayType = 3;
                if (this.sps.separate_colour_plane_flag == 0)
                {
                    chromaArrayType = this.sps.chroma_format_idc;
                }
                return ((Hevc_SubWidthC[chromaArrayType]));
            }
        }
        private int subHeightC
        {
            get
            {
                uint chromaArrayType = 3;
                if (this.sps.separate_colour_plane_flag == 0)
                {
                    chromaArrayType = this.sps.chroma_format_idc;
                }
                return ((Hevc_SubHeightC[chromaArrayType]));
            }
        }
        /// <summary>
        /// Coded width minus the left and right conformance window offsets, scaled by subWidthC.
        /// For example, 4:2:0 at 1920 with no window gives 1920.
        /// </summary>
        public int Width
        {
            get
            {
                return (int)((this.sps.pic_width_in_luma_samples - (this.subWidthC * (this.sps.conf_win_right_offset + this.sps.conf_win_left_offset))));
            }
        }

        /// <summary>
        /// Coded height minus the top and bottom offsets, scaled by subHeightC. For example, 4:2:0
        /// with 1088 coded rows and a bottom offset of 4 gives 1088 - 2*4 = 1080.
        /// </summary>
        public int Height
        {
            get
            {
                return (int)((this.sps.pic_height_in_luma_samples - (this.subHeightC * (this.sps.conf_win_top_offset + this.sps.conf_win_bottom_offset))));
            }
        }

        /// <summary>
        /// VPS timing wins over SPS VUI timing, and a default Rational is returned when neither
        /// carries timing. For example, time_scale 60000 and num_units_in_tick 1001 give
        /// 60000/1001, about 59.94. Both the VPS and the SPS must have been parsed before the
        /// fallback can be evaluated.
        /// </summary>
        public Rational FrameRate
        {
            get
            {
                if (vps.vps_timing_info_present_flag != 0)
                    return new Rational((int)vps.vps_time_scale, (int)vps.vps_num_units_in_tick);
                else if (sps.vui_parameters.vui_timing_info_present_flag != 0)
                    return new Rational((int)sps.vui_parameters.vui_time_scale, (int)sps.vui_parameters.vui_num_units_in_tick);
                else
                    return new Rational();
            }
        }

        /// <summary>
        /// Taken from the VPS profile_tier_level, not the SPS one, so a VPS must have been parsed.
        /// </summary>
        public int Profile
        {
            get
            {
                return vps.profile_tier_level.general_profile_idc;
            }
        }

        public int Level
        {
            get
            {
                return vps.profile_tier_level.general_level_idc;
            }
        }

        /// <summary>
        /// Falls back to 1:1 whenever either SAR term is 0, which happens when the VUI has no
        /// aspect info or an unlisted idc. For example, idc 14 gives 4/3.
        /// </summary>
        public Rational AspectRatio
        {
            get
            {
                if (sps.vui_parameters.sar_height > 0 && sps.vui_parameters.sar_width > 0)
                    return new Rational(sps.vui_parameters.sar_width, sps.vui_parameters.sar_height);
                else
                    return new Rational(1); //1x1
            }
        }

        /// <summary>
        /// Largest vps_max_num_reorder_pics over the sub-layers the VPS filled. With ordering info
        /// present and max_sub_layers_minus1 = 2, values [0,1,2] give 2. Without ordering info only
        /// index 2 is examined.
        /// </summary>
        public int ReorderingQueueDepth
        {
            get
            {
                int value = 0;
                int startLayer = vps.vps_sub_layer_ordering_info_present_flag != 0 ? 0 : vps.vps_max_sub_layers_minus1;
                for (int layer = startLayer; layer <= vps.vps_max_sub_layers_minus1; layer++)
                {
                    if (value < vps.vps_max_num_reorder_pics[layer])
                        value = (int)vps.vps_max_num_reorder_pics[layer];
                }
                return value;
            }
        }

        /// <summary>
        /// Convenience overload that parses the whole array.
        /// </summary>
        public int Parse(byte[] buffer)
        {
            return Parse(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Returns 1 on success and -1 when no parameter sets are found, when a bare NAL is not a
        /// VPS, SPS or PPS, or when its parse fails. In the record and Annex B branch, a set that
        /// fails to parse stores null in its field while the method still returns 1.
        /// </summary>
        public int Parse(byte[] buffer, int offset, int length)
        {
            // The first byte selects the path. A value of 0 or 1 (a start-code prefix or
            // configurationVersion) sends the whole window to FindParameterSets. Anything larger
            // is taken as the first byte of a bare two-byte NAL header.
            byte version = buffer[offset];
            if (version <= 1)
            {
                //HEVCDecoderConfigurationRecord
                byte[] vps_buffer;
                byte[] sps_buffer;
                byte[] pps_buffer;
                if (FindParameterSets(buffer, offset, length, out vps_buffer, out sps_buffer, out pps_buffer))
                {
                    if ((vps_buffer != null) && (vps_buffer.Length > 0))
                    {
                        // FindParameterSets keeps the two-byte NAL header on each copy, so parsing
                        // starts at offset 2. The same offset is used for the SPS and PPS below.
                        this.vps = ParseVps(vps_buffer, 2, vps_buffer.Length - 2);
                    }

                    if ((sps_buffer != null) && (sps_buffer.Length > 0))
                    {
                        this.sps = ParseSps(sps_buffer, 2, sps_buffer.Length - 2);
                    }

                    if ((pps_buffer != null) && (pps_buffer.Length > 0))
                    {
                        this.pps = ParsePps(pps_buffer, 2, pps_buffer.Length - 2);
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                int pos = offset;
                // nal_unit_type is bits 1..6 of the first header byte. For example, 0x40, 0x42 and
                // 0x44 give 32, 33 and 34, the same codes GenerateHevcCodecPrivateData writes as
                // array types. pos then skips both header bytes.
                byte nal_unit_type = (byte)((buffer[pos] >> 1) & 0x3f); pos += 2;

                switch ((NalUnitTypes)nal_unit_type)
                {
                    case NalUnitTypes.Vps:
                        // The length passed is what remains of the caller's window after the
                        // header. The assignment and the null test happen in one expression, so a
                        // failed parse also clears the field.
                        if ((this.vps = ParseVps(buffer, pos, offset + length - pos)) == null) return -1;
                        break;
                    case NalUnitTypes.Sps:
                        if ((this.sps = ParseSps(buffer, pos, offset + length - pos)) == null) return -1;
                        break;
                    case NalUnitTypes.Pps:
                        if ((this.pps = ParsePps(buffer, pos, offset + length - pos)) == null) return -1;
                        break;
                    default:
                        return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Decodes a VPS payload that starts after the NAL header. Returns null when the profile
        /// data fails, the layer set count exceeds 1023, or there are more HRD parameter sets than
        /// layer sets. Parsing stops after the HRD parameters.
        /// </summary>
        public static Vps_t ParseVps(byte[] inputData, int inputOffset, int inputDataLen)
        {
            // Temporary RBSP buffer. The finally block releases it on every exit, including the
            // early null returns inside the using block.
            PacketBuffer buf = MediaGlobal.LockBuffer(inputDataLen);
            Vps_t vps = new Vps_t();

            try
            {
                // Emulation prevention bytes must be removed first, or every 00 00 03 sequence
                // would shift the bit positions of later fields.
                RemoveForbiddenSequenceEmulation(inputData, inputOffset, inputDataLen, ref buf);

                using (VAST.Common.EndianBinaryReader reader = new VAST.Common.EndianBinaryReader(new VAST.Common.PacketBufferStream(buf)))
                {
                    vps.vps_video_parameter_set_id = (int)reader.ReadBits(4);
                    vps.vps_base_layer_internal_flag = (int)reader.ReadBits(1);
                    vps.vps_base_layer_available_flag = (int)reader.ReadBits(1);
                    vps.vps_max_layers_minus1 = (int)reader.ReadBits(6);
                    vps.vps_max_sub_layers_minus1 = (int)reader.ReadBits(3);
                    vps.vps_temporal_id_nesting_flag = (int)reader.ReadBits(1);

                    // Skips the 16 reserved bits that follow the temporal nesting flag.
                    reader.SeekBits(16, SeekOrigin.Current); //0xffff

                    if (!parseProfileTierLevel(reader, vps.profile_tier_level, true, vps.vps_max_sub_layers_minus1))
                        return null;

                    vps.vps_sub_layer_ordering_info_present_flag = (int)reader.ReadBits(1);

                    // When ordering info is signalled only for the top sub-layer, just index
                    // vps_max_sub_layers_minus1 is read and the lower indices stay 0.
                    int startLayer = vps.vps_sub_layer_ordering_info_present_flag != 0 ? 0 : vps.vps_max_sub_layers_minus1;
                    for (int i = startLayer; i <= vps.vps_max_sub_layers_minus1; i++)
                    {
                        vps.vps_max_dec_pic_buffering_minus1[i] = (uint)reader.ReadExpGolomb();
                        vps.vps_max_num_reorder_pics[i] = (uint)reader.ReadExpGolomb();
                        vps.vps_max_latency_increase_plus1[i] = (uint)reader.ReadExpGolomb();
                    }

                    vps.vps_max_layer_id = (int)reader.ReadBits(6);
                    vps.vps_num_layer_sets_minus1 = (uint)reader.ReadExpGolomb();
                    // This bound caps the size of the two-dimensional flag array allocated next.
                    if (vps.vps_num_layer_sets_minus1 > 1023)
                        return null;

                    vps.layer_id_included_flag = new bool[vps.vps_num_layer_sets_minus1 + 1, vps.vps_max_layer_id + 1];
                    // Layer set 0 carries no flags in the bitstream, so the loop starts at 1.
                    for (uint opIdx = 1; opIdx <= vps.vps_num_layer_sets_minus1; opIdx++)
                    {
                        for (int i = 0; i <= vps.vps_max_layer_id; i++)
                        {
                            vps.layer_id_included_flag[opIdx, i] = (reader.ReadBits(1) != 0);
                        }
                    }

                    vps.vps_timing_info_present_flag = (int)reader.ReadBits(1);
                    // Timing fields and HRD parameters exist only inside this block. Without it,
                    // FrameRate falls back to the SPS VUI.
                    if (vps.vps_timing_info_present_flag != 0)
                    {
                        vps.vps_num_units_in_tick = (uint)reader.ReadBits(32);
                        vps.vps_time_scale = (uint)reader.ReadBits(32);

                        vps.vps_poc_proportional_to_timing_flag = (int)reader.ReadBits(1);
                        if (vps.vps_poc_proportional_to_timing_flag != 0)
                            vps.vps_num_ticks_poc_diff_one_minus1 = (uint)reader.ReadExpGolomb();
                        vps.vps_num_hrd_parameters = (uint)reader.ReadExpGolomb();
                        // Each HRD parameter set belongs to a layer set, so the count cannot
                        // exceed vps_num_layer_sets_minus1 + 1.
                        if (vps.vps_num_hrd_parameters > vps.vps_num_layer_sets_minus1 + 1)
                            return null;

                        vps.hrd_layer_set_idx = new uint[vps.vps_num_hrd_parameters];
                        vps.cprms_present_flag = new int[vps.vps_num_hrd_parameters];
                        vps.hrd_parameters = new HrdParameters_t[vps.vps_num_hrd_parameters];
                        for (int i = 0; i < vps.vps_num_hrd_parameters; i++)
                        {
                            vps.hrd_layer_set_idx[i] = (uint)reader.ReadExpGolomb();

                            // The first HRD set always carries common info, and only later ones
                            // read the flag. This value becomes the commonInfPresentFlag argument
                            // of parseHrdParameters.
                            if (i > 0)
                                vps.cprms_present_flag[i] = (int)reader.ReadBits(1);
                            else
                                vps.cprms_present_flag[i] = 1;
                            vps.hrd_parameters[i] = new HrdParameters_t();
                            if (!parseHrdParameters(reader, vps.hrd_parameters[i], vps.cprms_present_flag[i], vps.vps_max_sub_layers_minus1))
                                return null;
                        }
                    }
                }
            }
            finally
            {
                buf.Release();
            }
            return vps;
        }

        /// <summary>
        /// Decodes an SPS payload that starts after the NAL header. Returns null when
        /// chroma_format_idc, the short-term set count or the long-term count is out of range, when
        /// a nested parser fails, or when the trailing bits are malformed.
        /// </summary>
        public static Sps_t ParseSps(byte[] inputData, int inputOffset, int inputDataLen)
        {
            PacketBuffer buf = MediaGlobal.LockBuffer(inputDataLen);
            Sps_t sps = new Sps_t();

            try
            {
                RemoveForbiddenSequenceEmulation(inputData, inputOffset, inputDataLen, ref buf);

                using (VAST.Common.EndianBinaryReader reader = new VAST.Common.EndianBinaryReader(new VAST.Common.PacketBufferStream(buf)))
                {
                    sps.sps_video_parameter_set_id = (int)reader.ReadBits(4);
                    sps.sps_max_sub_layers_minus1 = (int)reader.ReadBits(3);
                    sps.sps_temporal_id_nesting_flag = (int)reader.ReadBits(1);

                    if (!parseProfileTierLevel(reader, sps.profile_tier_level, true, sps.sps_max_sub_layers_minus1))
                        return null;

                    sps.sps_seq_parameter_set_id = (uint)reader.ReadExpGolomb();
                    sps.chroma_format_idc = (uint)reader.ReadExpGolomb();
                    // Rejecting values above 3 also keeps the subWidthC and subHeightC table
                    // lookups in range.
                    if (sps.chroma_format_idc > 3)
                        return null;
                    // separate_colour_plane_flag is coded only for 4:4:4 and otherwise stays 0.
                    if (sps.chroma_format_idc == 3)
                        sps.separate_colour_plane_flag = (int)reader.ReadBits(1); //also known as 'residual_color_transform_flag' in spec

                    sps.pic_width_in_luma_samples = (uint)reader.ReadExpGolomb();
                    sps.pic_height_in_luma_samples = (uint)reader.ReadExpGolomb();
                    sps.conformance_window_flag = (int)reader.ReadBits(1);
                    // When the flag is clear all four offsets stay 0, so Width and Height equal
                    // the coded luma size.
                    if (sps.conformance_window_flag != 0)
                    {
                        sps.conf_win_left_offset = (uint)reader.ReadExpGolomb();
                        sps.conf_win_right_offset = (uint)reader.ReadExpGolomb();
                        sps.conf_win_top_offset = (uint)reader.ReadExpGolomb();
                        sps.conf_win_bottom_offset = (uint)reader.ReadExpGolomb();
                    }

                    sps.bit_depth_luma_minus8 = (uint)reader.ReadExpGolomb();
                    sps.bit_depth_chroma_minus8 = (uint)reader.ReadExpGolomb();
                    sps.log2_max_pic_order_cnt_lsb_minus4 = (uint)reader.ReadExpGolomb();
                    sps.sps_sub_layer_ordering_info_present_flag = (int)reader.ReadBits(1);

                    // Same rule as in the VPS: without ordering info only the top sub-layer entry
                    // is read.
                    int startLayer = sps.sps_sub_layer_ordering_info_present_flag != 0 ? 0 : sps.sps_max_sub_layers_minus1;
                    for (int i = startLayer; i <= sps.sps_max_sub_layers_minus1; i++)
                    {
                        sps.sps_max_dec_pic_buffering_minus1[i] = (uint)reader.ReadExpGolomb();
                        sps.sps_max_num_reorder_pics[i] = (uint)reader.ReadExpGolomb();
                        sps.sps_max_latency_increase_plus1[i] = (uint)reader.ReadExpGolomb();
                    }

                    sps.log2_min_luma_coding_block_size_minus3 = (uint)reader.ReadExpGolomb();
                    sps.log2_diff_max_min_luma_coding_block_size = (uint)reader.ReadExpGolomb();
                    sps.log2_min_luma_transform_block_size_minus2 = (uint)reader.ReadExpGolomb();
                    sps.log2_diff_max_min_luma_transform_block_size = (uint)reader.ReadExpGolomb();
                    sps.max_transform_hierarchy_depth_inter = (uint)reader.ReadExpGolomb();
                    sps.max_transform_hierarchy_depth_intra = (uint)reader.ReadExpGolomb();

                    sps.scaling_list_enabled_flag = (int)reader.ReadBits(1);
                    if (sps.scaling_list_enabled_flag != 0)
                    {
                        sps.sps_scaling_list_data_present_flag = (int)reader.ReadBits(1);
                        if (sps.sps_scaling_list_data_present_flag != 0)
                        {
                            if (!parseScalingListData(reader, sps.scaling_list_data))
                                return null;
                        }
                    }

                    sps.amp_enabled_flag = (int)reader.ReadBits(1);
                    sps.sample_adaptive_offset_enabled_flag = (int)reader.ReadBits(1);

                    sps.pcm_enabled_flag = (int)reader.ReadBits(1);
                    if (sps.pcm_enabled_flag != 0)
                    {
                        sps.pcm_sample_bit_depth_luma_minus1 = (int)reader.ReadBits(4);
                        sps.pcm_sample_bit_depth_chroma_minus1 = (int)reader.ReadBits(4);
                        sps.log2_min_pcm_luma_coding_block_size_minus3 = (uint)reader.ReadExpGolomb();
                        sps.log2_diff_max_min_pcm_luma_coding_block_size = (uint)reader.ReadExpGolomb();
                        sps.pcm_loop_filter_disabled_flag = (int)reader.ReadBits(1);
                    }

                    sps.num_short_term_ref_pic_sets = (uint)reader.ReadExpGolomb();
                    // Counts above 64 are rejected before the array is allocated.
                    if (sps.num_short_term_ref_pic_sets > 64)
                        return null;
                    if (sps.num_short_term_ref_pic_sets != 0)
                    {
                        sps.st_ref_pic_set = new ShortTermReferencePictureSet_t[sps.num_short_term_ref_pic_sets];
                        for (int i = 0; i < sps.num_short_term_ref_pic_sets; i++)
                        {
                            sps.st_ref_pic_set[i] = new ShortTermReferencePictureSet_t();
                            // Sets are parsed in index order, because a set may predict from an
                            // earlier entry, which must already be filled.
                            if (!parseShortTermReferencePictureSet(reader, sps.st_ref_pic_set, i, sps.num_short_term_ref_pic_sets))
                                return null;
                        }
                    }

                    sps.long_term_ref_pics_present_flag = (int)reader.ReadBits(1);
                    if (sps.long_term_ref_pics_present_flag != 0)
                    {
                        sps.num_long_term_ref_pics_sps = (uint)reader.ReadExpGolomb();
                        // Counts above 32 are rejected before the two long-term arrays are
                        // allocated.
                        if (sps.num_long_term_ref_pics_sps > 32)
                            return null;
                        if (sps.num_long_term_ref_pics_sps > 0)
                        {
                            sps.lt_ref_pic_poc_lsb_sps = new int[sps.num_long_term_ref_pics_sps];
                            sps.used_by_curr_pic_lt_sps_flag = new int[sps.num_long_term_ref_pics_sps];

                            for (int i = 0; i < sps.num_long_term_ref_pics_sps; i++)
                            {
                                // Each POC LSB uses log2_max_pic_order_cnt_lsb_minus4 + 4 bits.
                                // For example, a stored value of 4 means 8 bits.
                                sps.lt_ref_pic_poc_lsb_sps[i] = (int)reader.ReadBits((int)sps.log2_max_pic_order_cnt_lsb_minus4 + 4);
                                sps.used_by_curr_pic_lt_sps_flag[i] = (int)reader.ReadBits(1);
                            }
                        }
                    }

                    sps.sps_temporal_mvp_enabled_flag = (int)reader.ReadBits(1);
                    sps.strong_intra_smoothing_enabled_flag = (int)reader.ReadBits(1);
                    sps.vui_parameters_present_flag = (int)reader.ReadBits(1);
                    if (sps.vui_parameters_present_flag != 0)
                    {
                        // The sub-layer count is passed because the VUI may contain HRD parameters
                        // with per-sub-layer loops.
                        if (!parseVuiParameters(reader, sps.vui_parameters, sps.sps_max_sub_layers_minus1))
                            return null;
                    }

                    sps.sps_extension_present_flag = (int)reader.ReadBits(1);
                    if (sps.sps_extension_present_flag != 0)
                    {
                        sps.sps_range_extension_flag = (int)reader.ReadBits(1);
                        sps.sps_multilayer_extension_flag = (int)reader.ReadBits(1);
                        sps.sps_extension_6bits = (int)reader.ReadBits(6);
                    }

                    // The range and multilayer flags are 0 unless the extension flag was set, so
                    // these blocks run only when the SPS signals them.
                    if (sps.sps_range_extension_flag != 0)
                    {
                        sps.sps_range_extension.transform_skip_rotation_enabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.transform_skip_context_enabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.implicit_rdpcm_enabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.explicit_rdpcm_enabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.extended_precision_processing_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.intra_smoothing_disabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.high_precision_offsets_enabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.persistent_rice_adaptation_enabled_flag = (int)reader.ReadBits(1);
                        sps.sps_range_extension.cabac_bypass_alignment_enabled_flag = (int)reader.ReadBits(1);
                    }

                    if (sps.sps_multilayer_extension_flag != 0)
                    {
                        sps.sps_multilayer_extension.inter_view_mv_vert_constraint_flag = (int)reader.ReadBits(1);
                    }

                    // Trailing bits are verified only when no further extension data is signalled.
                    // With non-zero extension_6bits the remaining bits are left unread and the SPS
                    // is still returned.
                    if (sps.sps_extension_6bits == 0)
                    {
                        // Skip ignored bits
                        if (!checkRbspTrailingBits(reader))
                            return null;
                    }
                }
            }
            finally
            {
                buf.Release();
            }

            return sps;
        }
        /// <summary>
        /// Reads only the PPS fields the slice header parser depends on. The rest of the PPS is
        /// left unread.
        /// </summary>
        public Pps_t ParsePps(byte[] inputData, int inputOffset, int inputDataLen)
        {
            PacketBuffer buf = MediaGlobal.LockBuffer(inputDataLen);
            Pps_t pps = new Pps_t();
            try
            {
                RemoveForbiddenSequenceEmulation(inputData, inputOffset, inputDataLen, ref buf);

                using (VAST.Common.EndianBinaryReader reader = new VAST.Common.EndianBinaryReader(new VAST.Common.PacketBufferStream(buf)))
                {
                    pps.pps_pic_parameter_set_id = (uint)reader.ReadExpGolomb();
                    pps.pps_seq_parameter_set_id = (uint)reader.ReadExpGolomb();
                    pps.dependent_slice_segments_enabled_flag = (int)reader.ReadBits(1);
                    pps.output_flag_present_flag = (int)reader.ReadBits(1);
                    pps.num_extra_slice_header_bits = (int)reader.ReadBits(3);
                }
            }
            finally
            {
                buf.Release();
            }
            return pps;
        }

        /// <summary>
        /// Walks a slice segment header using the stored sps and pps, which must both be set.
        /// inputOffset must point just past the two-byte NAL header, because the first bit read is
        /// first_slice_segment_in_pic_flag, and the NAL type is passed separately.
        /// </summary>
        public SliceSegmentHeader_t ParseSliceSegmentHeader(byte[] inputData, int inputOffset, int inputDataLen, NalUnitTypes nalUnit)
        {
            //nalUnit 16-21=IRAP/RAP
            PacketBuffer buf = MediaGlobal.LockBuffer(inputDataLen);
            SliceSegmentHeader_t sliceSegmentHeader = new SliceSegmentHeader_t();
            try
            {
                RemoveForbiddenSequenceEmulation(inputData, inputOffset, inputDataLen, ref buf);

                // Derives the picture size in coding tree blocks. For example, 1920x1080 with min
                // CB 8 (minus3 = 0) and diff 3 gives CTB 64, then ceil(1920/64) = 30 by
                // ceil(1080/64) = 17, which is 510 CTBs.
                int Log2MinCbSizeY = (int)sps.log2_min_luma_coding_block_size_minus3 + 3;
                int Log2CtbSizeY = Log2MinCbSizeY + (int)sps.log2_diff_max_min_luma_coding_block_size;
                int MinCbSizeY = 1 << (Log2MinCbSizeY);
                int CtbSizeY = 1 << (Log2CtbSizeY);
                uint PicWidthInMinCbsY = sps.pic_width_in_luma_samples / (uint)(MinCbSizeY);
                uint PicWidthInCtbsY = (uint)(Math.Ceiling(sps.pic_width_in_luma_samples / (double)(CtbSizeY)));
                uint PicHeightInMinCbsY = sps.pic_height_in_luma_samples / (uint)(MinCbSizeY);
                uint PicHeightInCtbsY = (uint)(Math.Ceiling(sps.pic_height_in_luma_samples / (double)(CtbSizeY)));
                uint PicSizeInMinCbsY = PicWidthInMinCbsY * PicHeightInMinCbsY;
                uint PicSizeInCtbsY = PicWidthInCtbsY * PicHeightInCtbsY;
                // The value is the bit width of slice_segment_address. For the 510-CTB example,
                // log2(510) is about 8.99, which rounds up to 9 bits. A single-CTB picture gives 0
                // bits.
                uint CtbLog2SizeY = (uint)(Math.Ceiling(Math.Log(PicSizeInCtbsY, 2))); //CtbLog2SizeY = Ceil( Log2( PicSizeInCtbsY ) )

                using (VAST.Common.EndianBinaryReader reader = new VAST.Common.EndianBinaryReader(new VAST.Common.PacketBufferStream(buf)))
                {
                    sliceSegmentHeader.first_slice_segment_in_pic_flag = (int)reader.ReadBits(1);

                    // no_output_of_prior_pics_flag exists only for NAL types from BlaWLp through
                    // ReservedVcl23, the same range IsIrapPicture tests.
                    if ((nalUnit >= NalUnitTypes.BlaWLp && nalUnit <= NalUnitTypes.ReservedVcl23)) //u(1)
                        sliceSegmentHeader.no_output_of_prior_pics_flag = (int)reader.ReadBits(1);

                    sliceSegmentHeader.slice_pic_parameter_set_id = (uint)reader.ReadExpGolomb();

                    if (sliceSegmentHeader.first_slice_segment_in_pic_flag == 0)
                    {
                        if (this.pps.dependent_slice_segments_enabled_flag != 0)
                            sliceSegmentHeader.dependent_slice_segment_flag = (int)reader.ReadBits(1);

                        // The address is coded only for non-first segments. It reads CtbLog2SizeY
                        // bits computed above.
                        sliceSegmentHeader.slice_segment_address = (int)reader.ReadBits((int)CtbLog2SizeY); // Complicated. At least accurate for single slices
                    }

                    // A dependent segment reuses the previous segment's header, so everything
                    // after this point stays 0 for it.
                    if (sliceSegmentHeader.dependent_slice_segment_flag == 0)
                    {
                        // skip over slice_reserved_flag
                        if (this.pps.num_extra_slice_header_bits > 0)
                        {
                            // All extra header bits are read as one number. With
                            // num_extra_slice_header_bits = 2, for example, two bits land in
                            // slice_reserved_flag.
                            sliceSegmentHeader.slice_reserved_flag = (int)reader.ReadBits(this.pps.num_extra_slice_header_bits);
                        }

                        sliceSegmentHeader.slice_type = (uint)reader.ReadExpGolomb();

                        if (this.pps.output_flag_present_flag != 0)
                            sliceSegmentHeader.pic_output_flag = (int)reader.ReadBits(1);

                        // colour_plane_id is coded only when the three colour planes are sent
                        // separately.
                        if (this.sps.separate_colour_plane_flag == 1)
                            sliceSegmentHeader.colour_plane_id = (int)reader.ReadBits(2);

                        // NOT (IDR_W_RADL or IDR_N_LP)
                        if (nalUnit != NalUnitTypes.IdrWRadl && nalUnit != NalUnitTypes.IdrNLp)
                        {
                            // Skip rest of the header. We know enough at this point.
                            sliceSegmentHeader.slice_pic_order_cnt_lsb = (int)reader.ReadBits((int)this.sps.log2_max_pic_order_cnt_lsb_minus4 + 4);
                        }
                    }
                }
            }
            finally
            {
                buf.Release();
            }
            return sliceSegmentHeader;
        }

        /// <summary>
        /// Returns the index of the next 00 00 00 01 or 00 00 01 prefix and reports its size
        /// through startCodeSize. Returns -1 with size 0 when none is found.
        /// </summary>
        public static int FindNextStartCode(byte[] buffer, int offset, int length, out int startCodeSize)
        {
            int i = offset;
            int limit = offset + length;
            startCodeSize = 0;
            // A prefix starting in the last four bytes of the window is never reported. For
            // example, bytes 00 00 01 40 01 at offset 0 with length 5 yield index 0 with size 3.
            while (i + 4 < limit)
            {
                startCodeSize = 4;
                // The four-byte form is tested first at each position, so 00 00 00 01 is reported
                // once as size 4 rather than as a 3-byte code one byte later.
                if (buffer[i] != 0x00 || buffer[i + 1] != 0x00 || buffer[i + 2] != 0x00 || buffer[i + 3] != 0x01)
                {
                    startCodeSize = 3;
                    if (buffer[i] != 0x00 || buffer[i + 1] != 0x00 || buffer[i + 2] != 0x01)
                    {
                        i++;
                        continue;
                    }
                }
                return i;
            }

            startCodeSize = 0;
            return -1;
        }
        /// <summary>
        /// Returns the start-code position of the first NAL unit that is not a VPS, SPS, PPS, AUD
        /// or prefix SEI, or -1 when every unit in the window is one of those.
        /// </summary>
        public static int FindVideoStart(byte[] buffer, int offset, int length, out int startCodeSize)
        {
            int videoStart = -1;
            int search = offset;
            int end = offset + length;
            startCodeSize = 0;
            do
            {
                // Adding the previous startCodeSize steps past the code just examined. On the
                // first pass the size is 0, so the search begins at offset.
                search = FindNextStartCode(buffer, search + startCodeSize, end - search - startCodeSize, out startCodeSize);
                if (search >= 0)
                {
                    //Check NAL
                    NalUnitTypes nalUnit = (NalUnitTypes)((buffer[search + startCodeSize] >> 1) & 0x3f);
                    // Any other NAL type ends the scan. Setting search to -1 also exits the loop
                    // when nothing is found.
                    if (nalUnit != NalUnitTypes.Vps && nalUnit != NalUnitTypes.Sps && nalUnit != NalUnitTypes.Pps &&
                        nalUnit != NalUnitTypes.Aud && nalUnit != NalUnitTypes.PrefixSei)
                    {
                        videoStart = search;
                        search = -1;
                    }
                }
            } while (search >= 0 && search < end);

            return videoStart;
        }

        /// <summary>
        /// Extracts the parameter sets from a record or an Annex B buffer and rebuilds them as an
        /// HEVCDecoderConfigurationRecord. CodecPrivateData stays null if the sets cannot be found
        /// or parsed.
        /// </summary>
        public static void GenerateHevcCodecPrivateData(MediaType mt, byte[] buffer)
        {
            mt.CodecPrivateData = null;
            byte[] vps_buffer = null;
            byte[] sps_buffer = null;
            byte[] pps_buffer = null;

            if (FindParameterSets(buffer, 0, buffer.Length, out vps_buffer, out sps_buffer, out pps_buffer))
            {
                GenerateHevcCodecPrivateData(mt, vps_buffer, sps_buffer, pps_buffer);
            }
        }

        /// <summary>
        /// Same as the overload above, limited to the given window.
        /// </summary>
        public static void GenerateHevcCodecPrivateData(MediaType mt, byte[] buffer, int offset, int length)
        {
            mt.CodecPrivateData = null;
            byte[] vps_buffer = null;
            byte[] sps_buffer = null;
            byte[] pps_buffer = null;

            if (FindParameterSets(buffer, offset, length, out vps_buffer, out sps_buffer, out pps_buffer))
            {
                GenerateHevcCodecPrivateData(mt, vps_buffer, sps_buffer, pps_buffer);
            }
        }

        /// <summary>
        /// Builds a decoder configuration record holding one array each for the VPS, SPS and PPS.
        /// Each buffer must start with its two-byte NAL header and carry no start code.
        /// CodecPrivateData is left null if any buffer is null or the VPS or SPS fails to parse.
        /// </summary>
        public static void GenerateHevcCodecPrivateData(MediaType mt, byte[] vpsBuffer, byte[] spsBuffer, byte[] ppsBuffer)
        {
            mt.CodecPrivateData = null;
            if (vpsBuffer != null && spsBuffer != null && ppsBuffer != null)
            {
                // The 23-byte fixed header, plus 5 bytes of array header per set, plus the three
                // NAL units. For example, sets of 24, 42 and 7 bytes give 23 + 15 + 73 = 111
                // bytes.
                int size = 23 + 5 + 5 + 5 + vpsBuffer.Length + spsBuffer.Length + ppsBuffer.Length;
                mt.CodecPrivateData = new byte[size];

                // 8 configurationVersion //Unchanged, VPS in 6-18
                mt.CodecPrivateData[0] = 1;
                // copy from 8bits 1-2x16 profile data, without emulation prevention bytes
                PacketBuffer vpsRbsp = null;
                // Works on the RBSP, so emulation bytes cannot shift the copy. Offset 6 is the two
                // header bytes plus the 32 bits of VPS fields and reserved bits before
                // profile_tier_level. The 12 copied bytes are profile space, tier and idc, the
                // compatibility flags, the constraint flags and the level, which fill record bytes
                // 1..12.
                RemoveForbiddenSequenceEmulation(vpsBuffer, 0, vpsBuffer.Length, ref vpsRbsp);
                Array.Copy(vpsRbsp.Buffer, 6, mt.CodecPrivateData, 1, 12);
                vpsRbsp.Release();

                // Both sets are parsed again to obtain the SPS and VPS fields written below.
                // Offset 2 skips the NAL header.
                Vps_t vps = ParseVps(vpsBuffer, 2, vpsBuffer.Length - 2);
                Sps_t sps = ParseSps(spsBuffer, 2, spsBuffer.Length - 2);
                if (vps == null || sps == null)
                {
                    mt.CodecPrivateData = null;
                    return;
                }

                // Position 13 is the first byte after the copied profile block.
                int pos = 13;

                // min_spatial_segmentation_idc
                mt.CodecPrivateData[pos++] = (byte)(0xf0 | (byte)((sps.vui_parameters.min_spatial_segmentation_idc >> 8) & 0x0fU));
                // Low eight bits of min_spatial_segmentation_idc. The byte before holds the top
                // four bits under a 0xF reserved nibble, so a value of 0 encodes as F0 00.
                mt.CodecPrivateData[pos++] = (byte)(sps.vui_parameters.min_spatial_segmentation_idc & 0x00ffU);

                // parallelismType
                mt.CodecPrivateData[pos++] = (byte)0xfc;
                // chroma_format_idc
                mt.CodecPrivateData[pos++] = (byte)(0xfc | sps.chroma_format_idc);
                // bit_depth_luma_minus8
                mt.CodecPrivateData[pos++] = (byte)(0xf8 | sps.bit_depth_luma_minus8);
                // bit_depth_chroma_minus8
                mt.CodecPrivateData[pos++] = (byte)(0xf8 | sps.bit_depth_chroma_minus8);
                // avgFrameRate
                mt.CodecPrivateData[pos++] = (byte)0x00;
                // avgFrameRate is written as 0 in both bytes.
                mt.CodecPrivateData[pos++] = (byte)0x00;

                // constantFrameRate is left at 0 in the top two bits.
                byte vps_data = 0;
                // The value is shifted into bits 3..5 and masked to three bits. For example,
                // vps_max_layers_minus1 = 0 gives 1 << 3 = 0x08.
                vps_data |= (byte)((vps.vps_max_layers_minus1 + 1) << 3 & 0x038); // numTemporalLayers
                if (vps.vps_temporal_id_nesting_flag != 0)
                    vps_data |= (byte)(0x04); // temporalIdNested
                // A lengthSizeMinusOne of 3 declares 4-byte NAL length prefixes, the size
                // ConvertToAvcBitstream writes.
                vps_data |= (byte)(0x03); // 6bits reserved(3), 2 bits lengthSizeMinusOne
                mt.CodecPrivateData[pos++] = vps_data;

                // numOfArrays
                mt.CodecPrivateData[pos++] = 3;

                // Each array holds the type byte with array_completeness 0, then a big-endian
                // numNalus of 1, then a big-endian 16-bit NAL length. For example, a 300-byte VPS
                // gives 01 2C. The two-byte field limits each unit to 65535 bytes.
                mt.CodecPrivateData[pos++] = 0x20; //VPS-UNIT 32
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 1;
                mt.CodecPrivateData[pos++] = (byte)(vpsBuffer.Length / 0x100);
                mt.CodecPrivateData[pos++] = (byte)(vpsBuffer.Length % 0x100);
                Array.Copy(vpsBuffer, 0, mt.CodecPrivateData, pos, vpsBuffer.Length);
                pos += vpsBuffer.Length;

                mt.CodecPrivateData[pos++] = 0x21; //SPS-UNIT 33
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 1;
                mt.CodecPrivateData[pos++] = (byte)(spsBuffer.Length / 0x100);
                mt.CodecPrivateData[pos++] = (byte)(spsBuffer.Length % 0x100);
                Array.Copy(spsBuffer, 0, mt.CodecPrivateData, pos, spsBuffer.Length);
                pos += spsBuffer.Length;

                mt.CodecPrivateData[pos++] = 0x22; //PPS-UNIT 34
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 1;
                mt.CodecPrivateData[pos++] = (byte)(ppsBuffer.Length / 0x100);
                mt.CodecPrivateData[pos++] = (byte)(ppsBuffer.Length % 0x100);
                Array.Copy(ppsBuffer, 0, mt.CodecPrivateData, pos, ppsBuffer.Length);
                pos += ppsBuffer.Length;
            }
        }

        /// <summary>
        /// Extracts the parameter sets from a record or an Annex B buffer and re-emits them as
        /// Annex B. CodecPrivateData stays null when they are not found.
        /// </summary>
        public static void GenerateAnnexBCodecPrivateData(MediaType mt, byte[] buffer)
        {
            mt.CodecPrivateData = null;
            byte[] vps_buffer = null;
            byte[] sps_buffer = null;
            byte[] pps_buffer = null;

            if (FindParameterSets(buffer, 0, buffer.Length, out vps_buffer, out sps_buffer, out pps_buffer))
            {
                GenerateAnnexBCodecPrivateData(mt, vps_buffer, sps_buffer, pps_buffer);
            }
        }

        /// <summary>
        /// Concatenates the three NAL units, each after a four-byte start code. Nothing is written
        /// unless all three buffers are non-null.
        /// </summary>
        public static void GenerateAnnexBCodecPrivateData(MediaType mt, byte[] vps, byte[] sps, byte[] pps)
        {
            mt.CodecPrivateData = null;
            if (vps != null && sps != null && pps != null)
            {
                // Three start codes plus the payloads. For example, 24, 42 and 7 bytes give 12 +
                // 73 = 85 bytes.
                int size = 4 + vps.Length + 4 + sps.Length + 4 + pps.Length;
                mt.CodecPrivateData = new byte[size];

                int pos = 0;
                // start code followed by the VPS
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 1;
                Array.Copy(vps, 0, mt.CodecPrivateData, pos, vps.Length); pos += vps.Length;

                // start code followed by the SPS
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 1;
                Array.Copy(sps, 0, mt.CodecPrivateData, pos, sps.Length); pos += sps.Length;

                // start code followed by the PPS
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 0;
                mt.CodecPrivateData[pos++] = 1;
                Array.Copy(pps, 0, mt.CodecPrivateData, pos, pps.Length);
            }
        }

        /// <summary>
        /// Leaves a record untouched and otherwise regenerates CodecPrivateData as a record. The
        /// generator clears the field first, so data it cannot parse ends up null.
        /// </summary>
        public static void ConvertCodecPrivateDataToHevc(MediaType mt)
        {
            byte[] buffer = mt.CodecPrivateData;
            if (buffer == null)
            {
                return;
            }
            if (buffer.Length < 1)
            {
                return;
            }
            // A leading 0x01 is taken as configurationVersion, meaning the data is already in
            // record form.
            if (buffer[0] == 0x01)
            {
                //HEVCDecoderConfigurationRecord
                return;
            }
            // The original array is passed in, while CodecPrivateData itself is reset and rebuilt.
            GenerateHevcCodecPrivateData(mt, buffer);
        }

        /// <summary>
        /// Leaves Annex B data untouched and otherwise rebuilds CodecPrivateData from a record. If
        /// the first byte is neither 0x00 nor 0x01, FindParameterSets fails and the field ends up
        /// null.
        /// </summary>
        public static void ConvertCodecPrivateDataToAnnexB(MediaType mt)

        {
            byte[] buffer = mt.CodecPrivateData;
            if (buffer == null)
            {
                return;
            }
            if (buffer.Length < 1)
            {
                return;
            }
            // A leading zero byte is taken as the start of a start code.
            if (buffer[0] == 0x00)
            {
                //AnnexB
                return;
            }

            GenerateAnnexBCodecPrivateData(mt, buffer);
        }

        /// <summary>
        /// Rewrites Annex B NAL units as 4-byte big-endian length-prefixed units appended to
        /// outputPacket. For example, 00 00 00 01 + 5 bytes + 00 00 01 + 3 bytes becomes 00 00 00
        /// 05 + 5 bytes + 00 00 00 03 + 3 bytes. Bytes before the first start code are also emitted
        /// as a unit.
        /// </summary>
        public static void ConvertToAvcBitstream(byte[] data, int offset, int length, PacketBuffer outputPacket)
        {
            int limit = offset + length;
            int search = offset;
            int startCodeSize = 0;
            int start, length_found;
            int numSeps = 0;
            // The loop starts with startCodeSize 0, so the first pass only locates the first code.
            // Each later pass emits the unit between the previous code and the next one.
            while (search >= offset && search < limit)
            {
                int separator_code_size;
                // Search for separator (elementary stream)
                int separator_found = FindNextStartCode(data, search + startCodeSize, limit - search - startCodeSize, out separator_code_size);
                // With no further code the unit runs to the end of the window. FindNextStartCode
                // ignores codes in the last four bytes, so those bytes stay part of the preceding
                // unit.
                if (separator_found < 0)
                    separator_found = limit;
                else
                    numSeps++;

                // Skips the empty run when the data begins exactly at a start code.
                if (separator_found > search)
                {
                    // Copy the NAL units
                    start = search + startCodeSize;//Skip start code
                    // The length excludes the start code. The four length bytes are written
                    // straight into outputPacket.Buffer at ActualSize, so the buffer needs room
                    // for every unit plus 4 bytes each.
                    length_found = separator_found - start;
                    //append length
                    outputPacket.Buffer[outputPacket.ActualSize++] = (byte)((length_found >> 24) & 0xFF); //256
                    outputPacket.Buffer[outputPacket.ActualSize++] = (byte)((length_found >> 16) & 0xFF); //256
                    outputPacket.Buffer[outputPacket.ActualSize++] = (byte)((length_found >> 8) & 0xFF); //256
                    outputPacket.Buffer[outputPacket.ActualSize++] = (byte)((length_found >> 0) & 0xFF); //256
                    outputPacket.Append(data, start, length_found);
                }

                // The found code becomes the base of the next pass. When it equals limit, the loop
                // condition ends the scan.
                search = separator_found;
                startCodeSize = separator_code_size;
            }
        }

        /// <summary>
        /// Reverse of ConvertToAvcBitstream: replaces each nalUnitSize-byte length prefix with a
        /// start code, reading from inputPacket.Position to ActualSize. Output is written from
        /// outputPacket.Position.
        /// </summary>
        public static void ConvertToAnnexBBitstream(PacketBuffer inputPacket, PacketBuffer outputPacket, int nalUnitSize)
        {
            // ActualSize is temporarily set to the full capacity so the writer's stream can span
            // the whole free space. It is reset to the bytes written at the end.
            outputPacket.ActualSize = outputPacket.Size;
            // Any exception, such as a length running past the input or output, is swallowed.
            // Position is then never advanced, so ActualSize ends at the starting Position and
            // this call's output is dropped.
            try
            {
                using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(inputPacket, inputPacket.Position, inputPacket.ActualSize - inputPacket.Position)))
                using (EndianBinaryWriter writer = new EndianBinaryWriter(new PacketBufferStream(outputPacket, outputPacket.Position, outputPacket.ActualSize - outputPacket.Position)))
                {
                    while (reader.Position < reader.BaseStream.Length)
                    {
                        // Reads a big or small length prefix of nalUnitSize bytes. The payload
                        // follows at the reader's current position.
                        int blockSize = reader.ReadInt32(nalUnitSize);
                        // Write start code
                        writer.Write(1);
                        // Reader positions are relative to the stream that starts at
                        // inputPacket.Position, so that base is added back to index the raw
                        // buffer.
                        writer.Write(inputPacket.Buffer, inputPacket.Position + (int)reader.Position, blockSize);
                        reader.Seek(blockSize, SeekOrigin.Current);
                    }
                    // Advances by the bytes written, which the final lines turn into ActualSize.
                    outputPacket.Position += (int)writer.Position;
                }
            }
            catch { }
            // Done with the output packet

            outputPacket.ActualSize = outputPacket.Position;
            // The packet is left readable from the start, with ActualSize covering exactly the
            // converted data.
            outputPacket.Position = 0;
        }

        /// <summary>
        /// Same conversion, but inserts the parameterSets bytes before the first NAL unit that is
        /// not a VPS, SPS, PPS or AUD. parameterSets is copied verbatim, so it must already carry
        /// start codes, as the output of GenerateAnnexBCodecPrivateData does.
        /// </summary>
        public static void ConvertToAnnexBBitstream(PacketBuffer inputPacket, PacketBuffer outputPacket, int nalUnitSize, byte[] parameterSets)
        {
            outputPacket.ActualSize = outputPacket.Size;
            try
            {
                using (EndianBinaryReader reader = new EndianBinaryReader(new PacketBufferStream(inputPacket, inputPacket.Position, inputPacket.ActualSize - inputPacket.Position)))
                using (EndianBinaryWriter writer = new EndianBinaryWriter(new PacketBufferStream(outputPacket, outputPacket.Position, outputPacket.ActualSize - outputPacket.Position)))
                {
                    // Set once the parameter sets are written or found in-band. After that no more
                    // insertion checks are made.
                    bool parameterSetsWritten = false;
                    while (reader.Position < reader.BaseStream.Length)
                    {
                        int blockSize = reader.ReadInt32(nalUnitSize);
                        // Peek NAL unit type
                        NalUnitTypes nalUnit = ((NalUnitTypes)(reader.ReadByte() >> 1 & 63));
                        // The type byte is only peeked; seeking back keeps the full unit, header
                        // included, for the copy below.
                        reader.Seek(-1, SeekOrigin.Current);
                        if (!parameterSetsWritten)
                        {
                            // A VPS, SPS or PPS seen first means the packet carries its own sets,
                            // so none are inserted. An AUD may precede the inserted sets. Any
                            // other unit triggers insertion ahead of itself.
                            switch (nalUnit)
                            {
                                case NalUnitTypes.Vps:
                                case NalUnitTypes.Sps:
                                case NalUnitTypes.Pps:
                                    parameterSetsWritten = true;
                                    break;
                                case NalUnitTypes.Aud:
                                    break;
                                default:
                                    if (!parameterSetsWritten)
                                    {
                                        // Write all parameter sets before data
                                        writer.Write(parameterSets, 0, parameterSets.Length);
                                        // Insertion happens at most once per packet.
                                        parameterSetsWritten = true;
                                    }
                                    break;
                            }
                        }

                        // Write unit
                        // Write start code
                        writer.Write(1);
                        writer.Write(inputPacket.Buffer, inputPacket.Position + (int)reader.Position, blockSize);
                        reader.Seek(blockSize, SeekOrigin.Current);
                    }
                    outputPacket.Position += (int)writer.Position;
                }
            }
            catch { }
            // Done with the output packet

            outputPacket.ActualSize = outputPacket.Position;
            outputPacket.Position = 0;
        }

        /// <summary>
        /// Returns the index of the 03 byte in the first 00 00 03 xx sequence whose xx is 00 to 03,
        /// or -1. The byte after the 03 must lie inside the window, so a 00 00 03 at the very end
        /// is not matched.
        /// </summary>
        private static int findForbiddenSequenceEmulation(byte[] buf, int offset, int length)
        {
            int i = offset;

            while (i + 3 < offset + length)
            {
                if (buf[i] != 0x00 || buf[i + 1] != 0x00 || buf[i + 2] != 0x03 ||
                     (buf[i + 3] != 0x00 && buf[i + 3] != 0x01 &&
                      buf[i + 3] != 0x02 && buf[i + 3] != 0x03))
                {
                    i++;
                    continue;
                }
                // Found one. Grab position of start sequence.
                return i + 2;
            }
            return -1;
        }

        /// <summary>
        /// Copies srcBuf to outBuf with every emulation prevention 03 byte dropped. For example, 12
        /// 00 00 03 01 34 becomes 12 00 00 01 34. Always returns true. A null outBuf gets a newly
        /// locked buffer that the caller must release.
        /// </summary>
        public static bool RemoveForbiddenSequenceEmulation(byte[] srcBuf, int srcOffset, int srcLength, ref PacketBuffer outBuf)
        {
            if (outBuf == null)
            {
                // Fall back on locking a temporary buffer
                outBuf = MediaGlobal.LockBuffer(srcLength);
            }

            int found = 0;
            int length = srcLength;
            int limit = srcOffset + srcLength;

            // Each match appends the bytes before the 03. Scanning resumes after it, so
            // consecutive sequences are each handled.
            while ((found = findForbiddenSequenceEmulation(srcBuf, srcOffset, length)) >= 0)
            {
                outBuf.Append(srcBuf, srcOffset, found - srcOffset);
                // Skipping exactly one byte keeps the following 00 to 03 byte in the output.
                srcOffset = found + 1;
                length = limit - srcOffset;
            }

            // Appends whatever follows the last match, or the whole input when there was none.
            if (length > 0)
            {
                outBuf.Append(srcBuf, srcOffset, length);
            }

            return true;
        }

        /// <summary>
        /// Reports whether any NAL unit in the window has a type from BlaWLp through ReservedVcl23.
        /// The window is either Annex B or prefixed with nalUnitLength-byte lengths, depending on
        /// isAnnexB.
        /// </summary>
        public bool IsIrapPicture(byte[] inputBuffer, int inputOffset, int inputBufferSize, bool isAnnexB, int nalUnitLength)
        {
            //ch 7.3.1.2
            //Reference: 7.4.2.2

            int limit = inputOffset + inputBufferSize;
            // Annex B scan: each start code found is followed by its header byte.
            if (isAnnexB)
            {
                int p = inputOffset, q = inputOffset;
                int startCodeSize;
                while ((q = FindNextStartCode(inputBuffer, p, limit - p, out startCodeSize)) >= 0)
                {
                    p = q + startCodeSize;
                    // The next search starts right after the code, so every unit is examined once.
                    NalUnitTypes nalUnit = (NalUnitTypes)((inputBuffer[p] >> 1) & 0x3F);
                    if ((nalUnit >= NalUnitTypes.BlaWLp) && (nalUnit <= NalUnitTypes.ReservedVcl23))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Length-prefixed scan over the whole array, with absolute positions starting at
                // inputOffset and running until limit.
                using (VAST.Common.EndianBinaryReader reader = new VAST.Common.EndianBinaryReader(new VAST.Common.PacketBufferStream(VAST.Platform.Resolver.Current.CreatePacketBuffer(inputBuffer))))
                {
                    reader.Seek(inputOffset, SeekOrigin.Begin);
                    do
                    {
                        uint nalUnitCount = reader.ReadUInt32(nalUnitLength);
                        ushort header = reader.ReadUInt16();
                        // Takes bits 9..14 of the two header bytes, which is bits 1..6 of the
                        // first byte when that byte is the high half. For example, 0x2601 gives
                        // 19, the same as first byte 0x26 in the Annex B branch.
                        NalUnitTypes nalUnit = (NalUnitTypes)((header >> 9) & 0x3F);
                        if ((nalUnit >= NalUnitTypes.BlaWLp) && (nalUnit <= NalUnitTypes.ReservedVcl23))
                        {
                            return true;
                        }
                        // The two header bytes were already consumed, so only the rest of the unit
                        // is skipped.
                        reader.Seek(nalUnitCount - 2, SeekOrigin.Current);
                    } while (reader.Position < limit);
                }

            }
            return false;
        }

        /// <summary>
        /// True as soon as any NAL unit in the Annex B window is a VPS, SPS or PPS. False when
        /// there is no start code or no such unit.
        /// </summary>
        public static bool HaveParameterSets(byte[] buffer, int offset, int length)
        {
            int limit = offset + length;


            int restlength = length;
            int startCodeSize = 0;
            // The first start code anchors the walk. The type of each unit is read from the byte
            // after its code.
            int p = FindNextStartCode(buffer, offset, length, out startCodeSize);
            if (p < 0)
            {
                return false;
            }

            int q = p + startCodeSize;

            NalUnitTypes nalUnit = (NalUnitTypes)((buffer[q] >> 1) & 0x3F);
            restlength = limit - q;
            // Each pass finds the next code only to get the following unit's type, then tests the
            // current unit.
            while (restlength > 0)
            {
                p = FindNextStartCode(buffer, q, limit - q, out startCodeSize);
                int nalUnitLength = 0;
                NalUnitTypes nalUnitNext = NalUnitTypes.Unspecified;
                if (p >= 0)
                {
                    nalUnitLength = p - q;
                    p += startCodeSize;
                    nalUnitNext = (NalUnitTypes)((buffer[p] >> 1) & 0x3F);
                    restlength = limit - p;
                }
                else
                {
                    nalUnitLength = restlength;
                    restlength = 0;
                }

                if ((nalUnit == NalUnitTypes.Vps) ||
                    (nalUnit == NalUnitTypes.Sps) ||
                    (nalUnit == NalUnitTypes.Pps))
                {
                    return true;
                }

                q = p;
                nalUnit = nalUnitNext;
            }
            return false;
        }

        /// <summary>
        /// Convenience overload over the whole array.
        /// </summary>
        public static bool FindParameterSets(byte[] buffer, out byte[] vps, out byte[] sps, out byte[] pps)
        {
            return FindParameterSets(buffer, 0, buffer.Length, out vps, out sps, out pps);
        }
        /// <summary>
        /// Copies the first VPS, SPS and PPS out of a configuration record (first byte 0x01) or an
        /// Annex B stream (first byte 0x00), each including its two-byte NAL header. Returns false
        /// for other first bytes or a truncated record. Otherwise it returns true even if some sets
        /// were not found.
        /// </summary>
        public static bool FindParameterSets(byte[] buffer, int offset, int length, out byte[] vps, out byte[] sps, out byte[] pps)
        {
            vps = null;
            sps = null;
            pps = null;

            if (buffer == null || buffer.Length == 0)
            {
                return false;
            }
            // The record is read from the start of the array using the layout listed below.
            if (buffer[0] == 0x01)
            {
                //HEVCDecoderConfigurationRecord

                //BE 8 =0x01 //configurationVersion
                //BE 6 =0b110000x //general_profile_space
                //BE 1 =0bxxx0000 //general_tier_flag
                //BE 5 =0bxxx00000 //general_profile_idc
                //BE 32 //general_profile_compatibility_flags

                //BE 6 =0b110000x //general_constraint_indicator_flags
                //BE 4 =0bxxxx0000 //general_one_picture_only_constraint_flag, ..reserved_zero_34bits
                //BE 8 =0bxxxxxxxx
                //BE 8 =0bxxxxxxxx
                //BE 8 =0bxxxxxxxx
                //BE 8 =0bxxxxxxxx
                //BE 8 =0bxxxxxxxx

                //BE 8 =0bxxxxxxxx //general_level_idc


                //BE 4 =0b1111xxxx //reserved
                //BE 12 =0bxxxxxxxxxxxx //min_spatial_segmentation_idc

                //BE 6 =0b111111xx //reserved
                //BE 2 =0bxxxxxx0x //parallelismType 

                //BE 6 =0b111111xx //reserved
                //BE 2 =0bxxxxxx0x //chroma_format_idc 

                //BE 5 =0b11100xxx // reserved
                //BE 3 =0bxxx000xx // bit_depth_luma_minus8
                
                //BE 5 =0b11100xxx // reserved
                //BE 3 =0bxxx000xx // bit_depth_chroma_minus8

                //BE 16 //avgFrameRate

                //BE 2 =0bxx000000 //constantFrameRate
                //BE 3 =0bxxxxx000 //numTemporalLayers
                //BE 1 =0bxxxxxx0x //temporalIdNested
                //BE 2 =0bxxxxxxx0 //lengthSizeMinusOne

                //BE 8 =0bxxxxxxxx //numOfArrays

                //BE 2 =0b00xxxxxx //array_completeness
                //BE 1 =0bxx0xxxxx //reserved
                //BE 6 =0bxxxxxxxx //NAL UNIT TYPE 5-0

                //BE 16 //numNalus
                //(nalUnitLength
                //BE 8 =0bxxxxxxxx
                //BE 8 =0bxxxxxxxx)
                //BE 8 =0bxxxxxxxx //nalUnit

                if (buffer.Length < 23)
                {
                    return false;
                }

                // numOfArrays is the last byte of the 23-byte fixed header. Arrays start right
                // after it.
                int numOfArrays = (int)buffer[22];

                int pos = 23;
                for (int arr = 0; arr < numOfArrays; arr++)
                {
                    // Each array needs its type byte and two count bytes before anything is read.
                    if (pos + 3 > buffer.Length)
                    {
                        return false;
                    }
                    // Only the low six bits give the NAL type; the completeness and reserved bits
                    // are masked off.
                    NalUnitTypes nalUnit = (NalUnitTypes)(buffer[pos++] & 0x3f);

                    // numNalus is a big-endian 16-bit count.
                    int numNalus = ((int)buffer[pos++] << 8) | buffer[pos++];
                    for (int i = 0; i < numNalus; i++)
                    {
                        if (pos + 2 > buffer.Length)
                        {
                            return false;
                        }
                        int nalUnitLength = ((int)buffer[pos++] << 8) | buffer[pos++];
                        if (pos + nalUnitLength > buffer.Length)
                        {
                            return false;
                        }
                        // Only the first unit of each array is kept, but every unit's length is
                        // still walked so the next array is found.
                        if (i == 0)
                        {
                            switch (nalUnit)
                            {
                                case NalUnitTypes.Vps:
                                    vps = new byte[nalUnitLength];
                                    Array.Copy(buffer, pos, vps, 0, nalUnitLength);
                                    break;
                                case NalUnitTypes.Sps:
                                    sps = new byte[nalUnitLength];
                                    Array.Copy(buffer, pos, sps, 0, nalUnitLength);
                                    break;
                                case NalUnitTypes.Pps:
                                    pps = new byte[nalUnitLength];
                                    Array.Copy(buffer, pos, pps, 0, nalUnitLength);
                                    break;
                            }
                        }
                        // Steps over the unit whether or not it was copied.
                        pos+=nalUnitLength;
                    }
                }
            }
            else if (buffer[0] == 0x00)
            {
                // Annex B branch: walks units the same way as HaveParameterSets, with each unit
                // running from just after its start code to the next code or to the end of the
                // window.
                int limit = offset + length;


                int restlength = length;
                int startCodeSize = 0;
                int p = FindNextStartCode(buffer, offset, length, out startCodeSize);
                if (p < 0)
                {
                    return false;
                }

                int q = p + startCodeSize;

                NalUnitTypes nalUnit = (NalUnitTypes)((buffer[q] >> 1) & 0x3F);
                restlength = limit - q;
                while (restlength > 0)
                {
                    p = FindNextStartCode(buffer, q, limit - q, out startCodeSize);
                    int nalUnitLength = 0;
                    NalUnitTypes nalUnitNext = NalUnitTypes.Unspecified;
                    if (p >= 0)
                    {
                        // The length excludes the next start code but includes any bytes before
                        // it, such as trailing zeros.
                        nalUnitLength = p - q;
                        p += startCodeSize;
                        nalUnitNext = (NalUnitTypes)((buffer[p] >> 1) & 0x3F);
                        restlength = limit - p;
                    }
                    else
                    {
                        nalUnitLength = restlength;
                        restlength = 0;
                    }


                    switch (nalUnit)
                    {
                        case NalUnitTypes.Vps:
                            // The first occurrence of each type wins, so later repeats in the
                            // stream are ignored.
                            if (vps == null)
                            {
                                vps = new byte[nalUnitLength];
                                Array.Copy(buffer, q, vps, 0, nalUnitLength);
                            }
                            break;
                        case NalUnitTypes.Sps:
                            if (sps == null)
                            {
                                sps = new byte[nalUnitLength];
                                Array.Copy(buffer, q, sps, 0, nalUnitLength);
                            }
                            break;
                        case NalUnitTypes.Pps:
                            if (pps == null)
                            {
                                pps = new byte[nalUnitLength];
                                Array.Copy(buffer, q, pps, 0, nalUnitLength);
                            }
                            break;
                    }

                    q = p;
                    nalUnit = nalUnitNext;
                }
            }
            else
            {
                return false;
            }
            // Callers must still check each out parameter for null.
            return true;
        }

        /// <summary>
        /// Builds an hev1 codec string from the VPS profile data. For example, profile space 0, idc
        /// 1, compatibility flags 1 and 2, Main tier, level 93 and first constraint byte 0xB0 give
        /// "hev1.1.6.L93.B0".
        /// </summary>
        public string ToBucketMediaType()
        {
            //hev1.A1.4.L123    VPS - general_profile_space=A, general_profile_idc=1, general_profile_compatibility_flags=4, general_tier_flag=L, general_level_idc=5.1
            StringBuilder sb = new StringBuilder();
            sb.Append("hev1.");
            // Profile space 0 adds no letter; values 1 to 3 become A to C.
            switch (vps.profile_tier_level.general_profile_space)
            {
                case 1:
                    sb.Append("A");
                    break;
                case 2:
                    sb.Append("B");
                    break;
                case 3:
                    sb.Append("C");
                    break;
                default:
                    break;
            }
            sb.Append(vps.profile_tier_level.general_profile_idc);
            sb.Append(".");
            // Flag j is placed in bit j, so the first flag read from the bitstream is the least
            // significant bit. For example, flags 1 and 2 give 6, printed as "6".
            uint general_profile_compatibility_flags = 0;
            for (int i = 0; i < 32; i++)
            {
                general_profile_compatibility_flags |= (uint)(vps.profile_tier_level.general_profile_compatibility_flag[31 - i] << (int)(31 - i));
            }
            sb.Append(general_profile_compatibility_flags.ToString("X"));
            sb.Append(".");
            sb.Append(vps.profile_tier_level.general_tier_flag == 0 ? "L" : "H");
            sb.Append(vps.profile_tier_level.general_level_idc);
            // Trailing zero constraint bytes are dropped, but at least the first byte is always
            // printed. Bytes use hex without padding, so 0x05 prints as "5".
            int lastByte = 5;
            for (; lastByte >= 0 && vps.profile_tier_level.general_constraints[lastByte] == 0; lastByte--) ;
            if (lastByte < 0)
                lastByte = 0;
            for (int i = 0; i <= lastByte; i++)
            {
                sb.Append(".");
                sb.Append(vps.profile_tier_level.general_constraints[i].ToString("X"));
            }
            return sb.ToString();
        }

        #region Parse VPS

        /// <summary>
        /// Reads profile_tier_level. With profilePresentFlag false the general profile part is
        /// skipped. It returns true on every path, so callers' failure checks never trigger from
        /// here.
        /// </summary>
        private static bool parseProfileTierLevel(EndianBinaryReader reader, ProfileTierLevel_t profileTierLevel, bool profilePresentFlag, int maxNumSubLayersMinus1)
        {
            if (profilePresentFlag)
            {
                profileTierLevel.general_profile_space = (int)reader.ReadBits(2);
                profileTierLevel.general_tier_flag = (int)reader.ReadBits(1);
                profileTierLevel.general_profile_idc = (int)reader.ReadBits(5);
                for (int i = 0; i < 32; i++)
                {
                    profileTierLevel.general_profile_compatibility_flag[i] = (int)reader.ReadBits(1);
                }

                profileTierLevel.general_progressive_source_flag = (int)reader.ReadBits(1);
                profileTierLevel.general_interlaced_source_flag = (int)reader.ReadBits(1);
                profileTierLevel.general_non_packed_constraint_flag = (int)reader.ReadBits(1);
                profileTierLevel.general_frame_only_constraint_flag = (int)reader.ReadBits(1);

                // Profiles 4 to 7, by idc or compatibility flag, carry nine explicit constraint
                // flags and then 34 reserved bits. Otherwise all 43 bits are skipped; either way
                // the position ends up the same.
                if (profileTierLevel.general_profile_idc == 4 ||
                    profileTierLevel.general_profile_compatibility_flag[4] != 0 ||
                    profileTierLevel.general_profile_idc == 5 ||
                    profileTierLevel.general_profile_compatibility_flag[5] != 0 ||
                    profileTierLevel.general_profile_idc == 6 ||
                    profileTierLevel.general_profile_compatibility_flag[6] != 0 ||
                    profileTierLevel.general_profile_idc == 7 ||
                    profileTierLevel.general_profile_compatibility_flag[7] != 0)
                {
                    profileTierLevel.general_max_12bit_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_max_10bit_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_max_8bit_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_max_422chroma_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_max_420chroma_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_max_monochrome_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_intra_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_one_picture_only_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.general_lower_bit_rate_constraint_flag = (int)reader.ReadBits(1);
                    reader.SeekBits(34, SeekOrigin.Current);
                }
                else
                    reader.SeekBits(43, SeekOrigin.Current);


                // The last of the 48 constraint bits is the inbld flag for profiles 1 to 5 and is
                // reserved otherwise.
                if ((profileTierLevel.general_profile_idc >= 1 && profileTierLevel.general_profile_idc <= 5) ||
                    profileTierLevel.general_profile_compatibility_flag[1] != 0 ||
                    profileTierLevel.general_profile_compatibility_flag[2] != 0 ||
                    profileTierLevel.general_profile_compatibility_flag[3] != 0 ||
                    profileTierLevel.general_profile_compatibility_flag[4] != 0 ||
                    profileTierLevel.general_profile_compatibility_flag[5] != 0)
                {
                    profileTierLevel.general_inbld_flag = (int)reader.ReadBits(1);
                }
                else
                    reader.SeekBits(1, SeekOrigin.Current);


                // Four source flags plus 43 bits plus 1 bit make 48 bits, exactly six bytes.
                // Rewinding re-reads them as raw bytes for general_constraints and leaves the
                // reader at general_level_idc.
                reader.SeekBits(-48, SeekOrigin.Current);
                for (int i = 0; i < 6; i++)
                {
                    profileTierLevel.general_constraints[i] = (byte)reader.ReadBits(8);
                }
            }

            // general_level_idc is read even when the profile part is skipped.
            profileTierLevel.general_level_idc = (int)reader.ReadBits(8);

            // One present-flag pair for each sub-layer below the top one.
            for (int i = 0; i < maxNumSubLayersMinus1; i++)
            {
                profileTierLevel.sub_layer_profile_present_flag[i] = (int)reader.ReadBits(1);
                profileTierLevel.sub_layer_level_present_flag[i] = (int)reader.ReadBits(1);
            }

            if (maxNumSubLayersMinus1 > 0)
            {
                // Pads the flag pairs to eight slots. For example, maxNumSubLayersMinus1 = 2 skips
                // (8 - 2) * 2 = 12 bits. With 0 sub-layers nothing is read or skipped.
                reader.SeekBits((8 - maxNumSubLayersMinus1) * 2, SeekOrigin.Current);
            }

            // Sub-layer profile blocks repeat the general layout, but without the 48-bit rewind.
            for (int i = 0; i < maxNumSubLayersMinus1; i++)
            {
                if (profileTierLevel.sub_layer_profile_present_flag[i] != 0)
                {
                    profileTierLevel.SublayerProfileTierLevel[i] = new SublayerProfileTierLevel_t();
                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_space = (int)reader.ReadBits(2);
                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_tier_flag = (int)reader.ReadBits(1);
                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc = (int)reader.ReadBits(5);

                    for (int j = 0; j < 32; j++)
                    {
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[j] = (int)reader.ReadBits(1);
                    }

                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_progressive_source_flag = (int)reader.ReadBits(1);
                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_interlaced_source_flag = (int)reader.ReadBits(1);
                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_non_packed_constraint_flag = (int)reader.ReadBits(1);
                    profileTierLevel.SublayerProfileTierLevel[i].sub_layer_frame_only_constraint_flag = (int)reader.ReadBits(1);

                    if (profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc == 4 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[4] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc == 5 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[5] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc == 6 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[6] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc == 7 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[7] != 0)
                    {
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_max_12bit_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_max_10bit_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_max_8bit_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_max_422chroma_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_max_420chroma_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_max_monochrome_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_intra_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_one_picture_only_constraint_flag = (int)reader.ReadBits(1);
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_lower_bit_rate_constraint_flag = (int)reader.ReadBits(1);
                        reader.SeekBits(34, SeekOrigin.Current);
                    }
                    else
                        reader.SeekBits(43, SeekOrigin.Current);

                    if ((profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc >= 1 && profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_idc <= 5) ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[1] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[2] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[3] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[4] != 0 ||
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_profile_compatibility_flag[5] != 0)
                    {
                        profileTierLevel.SublayerProfileTierLevel[i].sub_layer_inbld_flag = (int)reader.ReadBits(1);
                    }
                    else
                        reader.SeekBits(1, SeekOrigin.Current);
                }

                // The level byte is read after that sub-layer's optional profile block, in the
                // same pass.
                if (profileTierLevel.sub_layer_level_present_flag[i] != 0)
                {
                    profileTierLevel.sub_layer_level_idc[i] = (int)reader.ReadBits(8);
                }
            }
            return true;
        }
        /// <summary>
        /// Decodes explicit scaling lists into ScalingList. It always returns true.
        /// </summary>
        private static bool parseScalingListData(EndianBinaryReader reader, ScalingListData_t scalingListData)
        {
            for (int sizeId = 0; sizeId < 4; sizeId++)
            {
                // The 32x32 size (sizeId 3) has only two matrices, so matrixId advances by 3
                // there.
                for (int matrixId = 0; matrixId < 6; matrixId += ((sizeId == 3) ? 3 : 1))
                {
                    scalingListData.scaling_list_pred_mode_flag[sizeId, matrixId] = (int)reader.ReadBits(1);
                    if (scalingListData.scaling_list_pred_mode_flag[sizeId, matrixId] == 0)
                    {
                        scalingListData.scaling_list_pred_matrix_id_delta[sizeId, matrixId] = (uint)reader.ReadExpGolomb();
                    }
                    else
                    {
                        // sizeId 0 gives 16 coefficients; larger sizes are capped at 64.
                        int coefNum = Math.Min(64, (1 << (4 + (sizeId << 1))));
                        int nextCoef = 8;

                        // 16x16 and 32x32 lists carry a DC value that seeds the delta chain,
                        // stored at row sizeId - 2.
                        if (sizeId > 1)
                        {
                            scalingListData.scaling_list_dc_coef_minus8[sizeId - 2, matrixId] = (int)reader.ReadSignedExpGolomb();
                            nextCoef = scalingListData.scaling_list_dc_coef_minus8[sizeId - 2, matrixId] + 8;
                        }

                        for (uint i = 0; i < coefNum; i++)
                        {
                            int scaling_list_delta_coef = reader.ReadSignedExpGolomb();
                            // Deltas accumulate modulo 256. For example, nextCoef 8 with a delta
                            // of -10 gives (8 - 10 + 256) % 256 = 254.
                            nextCoef = (nextCoef + scaling_list_delta_coef + 256) % 256;
                            scalingListData.ScalingList[sizeId, matrixId, i] = nextCoef;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Decodes set stRpsIdx of the SPS list, whose entry must already exist. Returns false when
        /// a predicted set points outside the earlier entries, or when a side has more than 16
        /// pictures.
        /// </summary>
        private static bool parseShortTermReferencePictureSet(EndianBinaryReader reader, ShortTermReferencePictureSet_t[] stRefPicSets, int stRpsIdx, uint num_short_term_ref_pic_sets)
        {
            ShortTermReferencePictureSet_t rps = stRefPicSets[stRpsIdx];

            // Set 0 has nothing to predict from, so its flag stays 0 and it is always explicit.
            if (stRpsIdx != 0)
                rps.inter_ref_pic_set_prediction_flag = (int)reader.ReadBits(1);
            if (rps.inter_ref_pic_set_prediction_flag != 0)
            {
                // In the SPS, stRpsIdx is below num_short_term_ref_pic_sets, so delta_idx_minus1
                // stays 0 and the reference is the preceding set.
                if (stRpsIdx == num_short_term_ref_pic_sets)
                    rps.delta_idx_minus1 = (uint)reader.ReadExpGolomb();

                // Keeps refRpsIdx non-negative.
                if (rps.delta_idx_minus1 >= stRpsIdx)
                    return false;

                int refRpsIdx = stRpsIdx - (int)(rps.delta_idx_minus1 + 1);
                ShortTermReferencePictureSet_t refRps = stRefPicSets[refRpsIdx];
                if (refRps == null)
                    return false;

                rps.delta_rps_sign = (int)reader.ReadBits(1); // Tap change flag
                rps.abs_delta_rps_minus1 = (uint)reader.ReadExpGolomb(); // Translation
                // The reference contributes num_delta_pocs + 1 entries. For example, a reference
                // with 2 negatives and 1 positive gives 4 flag pairs.
                uint NumDeltaPocs = refRps.num_delta_pocs + 1;

                if (NumDeltaPocs > 0)
                {
                    rps.used_by_curr_pic_flag = new int[NumDeltaPocs];
                    rps.use_delta_flag = new int[NumDeltaPocs];

                    for (int i = 0; i < NumDeltaPocs; i++)
                    {
                        rps.used_by_curr_pic_flag[i] = (int)reader.ReadBits(1);
                        // use_delta_flag is read only when the picture is not used by the current
                        // one. Otherwise it stays 0 in the array.
                        if (rps.used_by_curr_pic_flag[i] == 0) //if ( !used_by_curr_pic_flag[ j ] )
                        {
                            rps.use_delta_flag[i] = (int)reader.ReadBits(1);
                        }
                        // An entry counts toward this set's num_delta_pocs if either flag is set.
                        if ((rps.used_by_curr_pic_flag[i] != 0) || (rps.use_delta_flag[i] != 0))
                        {
                            rps.num_delta_pocs++;
                        }
                    }
                }
            }
            else
            {
                rps.num_negative_pics = (uint)reader.ReadExpGolomb();
                rps.num_positive_pics = (uint)reader.ReadExpGolomb();
                // Sixteen per side is the largest count accepted before the arrays are allocated.
                if (rps.num_negative_pics > 16 || rps.num_positive_pics > 16)
                    return false;

                if (rps.num_negative_pics > 0)
                {
                    rps.delta_poc_s0_minus1 = new uint[rps.num_negative_pics];
                    rps.used_by_curr_pic_s0_flag = new int[rps.num_negative_pics];

                    for (int i = 0; i < rps.num_negative_pics; i++)
                    {
                        rps.delta_poc_s0_minus1[i] = (uint)reader.ReadExpGolomb();
                        rps.used_by_curr_pic_s0_flag[i] = (int)reader.ReadBits(1);
                    }
                }

                if (rps.num_positive_pics > 0)
                {
                    rps.delta_poc_s1_minus1 = new uint[rps.num_positive_pics];
                    rps.used_by_curr_pic_s1_flag = new int[rps.num_positive_pics];

                    for (int i = 0; i < rps.num_positive_pics; i++)
                    {
                        rps.delta_poc_s1_minus1[i] = (uint)reader.ReadExpGolomb();
                        rps.used_by_curr_pic_s1_flag[i] = (int)reader.ReadBits(1);
                    }
                }
                // Explicit sets count every listed picture; later predicted sets read this value.
                rps.num_delta_pocs = (rps.num_negative_pics + rps.num_positive_pics);
            }
            return true;
        }
        /// <summary>
        /// Decodes VUI into vuiParameters. It fails only when nested HRD parameters fail.
        /// </summary>
        private static bool parseVuiParameters(EndianBinaryReader reader, VuiParameters_t vuiParameters, int sps_max_sub_layers_minus1)
        {
            vuiParameters.aspect_ratio_info_present_flag = (int)reader.ReadBits(1);

            if (vuiParameters.aspect_ratio_info_present_flag != 0)
            {
                vuiParameters.aspect_ratio_idc = (int)reader.ReadBits(8);
                // Known idc values map to fixed sample aspect ratios. Values not listed leave both
                // terms 0, so AspectRatio reports 1:1.
                switch (vuiParameters.aspect_ratio_idc)
                {
                    case 1: //Square
                        vuiParameters.sar_width = 1; vuiParameters.sar_height = 1;
                        break;
                    case 2:
                        vuiParameters.sar_width = 12; vuiParameters.sar_height = 11;
                        break;
                    case 3:
                        vuiParameters.sar_width = 10; vuiParameters.sar_height = 11;
                        break;
                    case 4:
                        vuiParameters.sar_width = 16; vuiParameters.sar_height = 11;
                        break;
                    case 5:
                        vuiParameters.sar_width = 40; vuiParameters.sar_height = 33;
                        break;
                    case 6:
                        vuiParameters.sar_width = 24; vuiParameters.sar_height = 11;
                        break;
                    case 7:
                        vuiParameters.sar_width = 20; vuiParameters.sar_height = 11;
                        break;
                    case 8:
                        vuiParameters.sar_width = 32; vuiParameters.sar_height = 11;
                        break;
                    case 9:
                        vuiParameters.sar_width = 80; vuiParameters.sar_height = 33;
                        break;
                    case 10:
                        vuiParameters.sar_width = 18; vuiParameters.sar_height = 11;
                        break;
                    case 11:
                        vuiParameters.sar_width = 15; vuiParameters.sar_height = 11;
                        break;
                    case 12:
                        vuiParameters.sar_width = 64; vuiParameters.sar_height = 33;
                        break;
                    case 13:
                        vuiParameters.sar_width = 160; vuiParameters.sar_height = 99;
                        break;
                    case 14:
                        vuiParameters.sar_width = 4; vuiParameters.sar_height = 3;
                        break;
                    case 15:
                        vuiParameters.sar_width = 3; vuiParameters.sar_height = 2;
                        break;
                    case 16:
                        vuiParameters.sar_width = 2; vuiParameters.sar_height = 1;
                        break;
                    // The extended form carries the ratio as two explicit 16-bit values.
                    case 255://extended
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
                    vuiParameters.matrix_coeffs = (int)reader.ReadBits(8);
                }
            }

            vuiParameters.chroma_loc_info_present_flag = (int)reader.ReadBits(1);
            if (vuiParameters.chroma_loc_info_present_flag != 0)
            {
                vuiParameters.chroma_sample_loc_type_top_field = (uint)reader.ReadExpGolomb();
                vuiParameters.chroma_sample_loc_type_bottom_field = (uint)reader.ReadExpGolomb();
            }

            vuiParameters.neutral_chroma_indication_flag = (int)reader.ReadBits(1);
            vuiParameters.field_seq_flag = (int)reader.ReadBits(1);
            vuiParameters.frame_field_info_present_flag = (int)reader.ReadBits(1);

            vuiParameters.default_display_window_flag = (int)reader.ReadBits(1);
            if (vuiParameters.default_display_window_flag != 0)
            {
                vuiParameters.def_disp_win_left_offset = (uint)reader.ReadExpGolomb();
                vuiParameters.def_disp_win_right_offset = (uint)reader.ReadExpGolomb();
                vuiParameters.def_disp_win_top_offset = (uint)reader.ReadExpGolomb();
                vuiParameters.def_disp_win_bottom_offset = (uint)reader.ReadExpGolomb();
            }

            vuiParameters.vui_timing_info_present_flag = (int)reader.ReadBits(1);
            if (vuiParameters.vui_timing_info_present_flag != 0)
            {
                vuiParameters.vui_num_units_in_tick = (uint)reader.ReadBits(32);
                vuiParameters.vui_time_scale = (uint)reader.ReadBits(32);
                vuiParameters.vui_poc_proportional_to_timing_flag = (int)reader.ReadBits(1);
                if (vuiParameters.vui_poc_proportional_to_timing_flag != 0)
                    vuiParameters.vui_num_ticks_poc_diff_one_minus1 = (uint)reader.ReadExpGolomb();
                vuiParameters.vui_hrd_parameters_present_flag = (int)reader.ReadBits(1);
                // HRD parameters inside the VUI always carry common info, so 1 is passed.
                if (vuiParameters.vui_hrd_parameters_present_flag != 0)
                {
                    if (!parseHrdParameters(reader, vuiParameters.hrd_parameters, 1, sps_max_sub_layers_minus1))
                        return false;
                }
            }

            // min_spatial_segmentation_idc from this block is what GenerateHevcCodecPrivateData
            // writes into the record. It stays 0 when the block is absent.
            vuiParameters.bitstream_restriction_flag = (int)reader.ReadBits(1);
            if (vuiParameters.bitstream_restriction_flag != 0)
            {
                vuiParameters.tiles_fixed_structure_flag = (int)reader.ReadBits(1);
                vuiParameters.motion_vectors_over_pic_boundaries_flag = (int)reader.ReadBits(1);
                vuiParameters.restricted_ref_pic_lists_flag = (int)reader.ReadBits(1);
                vuiParameters.min_spatial_segmentation_idc = (uint)reader.ReadExpGolomb();
                vuiParameters.max_bytes_per_pic_denom = (uint)reader.ReadExpGolomb();
                vuiParameters.max_bits_per_min_cu_denom = (uint)reader.ReadExpGolomb();
                vuiParameters.log2_max_mv_length_horizontal = (uint)reader.ReadExpGolomb();
                vuiParameters.log2_max_mv_length_vertical = (uint)reader.ReadExpGolomb();
            }

            return true;
        }
        /// <summary>
        /// Decodes HRD parameters, optionally preceded by common info. Returns false when a
        /// sub-layer's CPB count exceeds 32.
        /// </summary>
        private static bool parseHrdParameters(EndianBinaryReader reader, HrdParameters_t hrdParameters, int commonInfPresentFlag, int maxNumSubLayersMinus1)
        {
            // Without common info the NAL and VCL present flags stay at their current values,
            // which are 0 for a newly created object.
            if (commonInfPresentFlag != 0)
            {
                hrdParameters.nal_hrd_parameters_present_flag = (int)reader.ReadBits(1);
                hrdParameters.vcl_hrd_parameters_present_flag = (int)reader.ReadBits(1);

                if (hrdParameters.nal_hrd_parameters_present_flag != 0 || hrdParameters.vcl_hrd_parameters_present_flag != 0)
                {
                    hrdParameters.sub_pic_hrd_params_present_flag = (int)reader.ReadBits(1);
                    if (hrdParameters.sub_pic_hrd_params_present_flag != 0)
                    {
                        hrdParameters.tick_divisor_minus2 = (int)reader.ReadBits(8);
                        hrdParameters.du_cpb_removal_delay_increment_length_minus1 = (int)reader.ReadBits(5);
                        hrdParameters.sub_pic_cpb_params_in_pic_timing_sei_flag = (int)reader.ReadBits(1);
                        hrdParameters.dpb_output_delay_du_length_minus1 = (int)reader.ReadBits(5);
                    }
                    hrdParameters.bit_rate_scale = (int)reader.ReadBits(4);
                    hrdParameters.cpb_size_scale = (int)reader.ReadBits(4);

                    if (hrdParameters.sub_pic_hrd_params_present_flag != 0)
                    {
                        hrdParameters.cpb_size_du_scale = (int)reader.ReadBits(4);
                    }
                    hrdParameters.initial_cpb_removal_delay_length_minus1 = (int)reader.ReadBits(5);
                    hrdParameters.au_cpb_removal_delay_length_minus1 = (int)reader.ReadBits(5);
                    hrdParameters.dpb_output_delay_length_minus1 = (int)reader.ReadBits(5);
                }
            }

            // One entry per sub-layer, inclusive of maxNumSubLayersMinus1.
            for (int i = 0; i <= maxNumSubLayersMinus1; i++)
            {
                hrdParameters.fixed_pic_rate_general_flag[i] = (int)reader.ReadBits(1);
                // A fixed general rate implies a fixed rate within the coded video sequence, so
                // that flag is set to 1 without being read.
                if (hrdParameters.fixed_pic_rate_general_flag[i] == 0)
                {
                    hrdParameters.fixed_pic_rate_within_cvs_flag[i] = (int)reader.ReadBits(1);
                }
                else
                    hrdParameters.fixed_pic_rate_within_cvs_flag[i] = 1;

                // elemental_duration and low_delay are alternatives. When the duration is read,
                // low_delay_hrd_flag stays 0.
                if (hrdParameters.fixed_pic_rate_within_cvs_flag[i] != 0)
                {
                    hrdParameters.elemental_duration_in_tc_minus1[i] = (uint)reader.ReadExpGolomb();
                }
                else
                {
                    hrdParameters.low_delay_hrd_flag[i] = (int)reader.ReadBits(1);
                }

                // The CPB count is coded only when low delay is off. Otherwise cpb_cnt_minus1
                // stays 0, giving one CPB.
                if (hrdParameters.low_delay_hrd_flag[i] == 0)
                {
                    hrdParameters.cpb_cnt_minus1[i] = (uint)reader.ReadExpGolomb();
                    // The limit of 32 CPBs also bounds the arrays allocated in
                    // parseSubLayerHrdParameters.
                    if (hrdParameters.cpb_cnt_minus1[i] > 31)
                        return false;
                }

                // NAL and VCL parameters are parsed separately, each into its own newly created
                // object.
                if (hrdParameters.nal_hrd_parameters_present_flag != 0)
                {
                    hrdParameters.sub_layer_nal_hrd_parameters[i] = new SubLayerHrdParameters_t();
                    if (!parseSubLayerHrdParameters(reader, hrdParameters.sub_layer_nal_hrd_parameters[i], hrdParameters.cpb_cnt_minus1[i], hrdParameters.sub_pic_hrd_params_present_flag))
                        return false;
                }
                if (hrdParameters.vcl_hrd_parameters_present_flag != 0)
                {
                    hrdParameters.sub_layer_vcl_hrd_parameters[i] = new SubLayerHrdParameters_t();
                    if (!parseSubLayerHrdParameters(reader, hrdParameters.sub_layer_vcl_hrd_parameters[i], hrdParameters.cpb_cnt_minus1[i], hrdParameters.sub_pic_hrd_params_present_flag))
                        return false;

                }
            }
            return true;
        }
        /// <summary>
        /// CpbCnt receives cpb_cnt_minus1, so each array gets CpbCnt + 1 entries; for example 0
        /// gives one entry. It always returns true.
        /// </summary>
        private static bool parseSubLayerHrdParameters(EndianBinaryReader reader, SubLayerHrdParameters_t subLayerHrdParameters, uint CpbCnt, int sub_pic_hrd_params_present_flag)
        {
            subLayerHrdParameters.bit_rate_value_minus1 = new uint[CpbCnt + 1];
            subLayerHrdParameters.cpb_size_value_minus1 = new uint[CpbCnt + 1];
            if (sub_pic_hrd_params_present_flag != 0)
            {
                subLayerHrdParameters.cpb_size_du_value_minus1 = new uint[CpbCnt + 1];
                subLayerHrdParameters.bit_rate_du_value_minus1 = new uint[CpbCnt + 1];
            }
            subLayerHrdParameters.cbr_flag = new int[CpbCnt + 1];

            for (int i = 0; i <= CpbCnt; i++)
            {
                subLayerHrdParameters.bit_rate_value_minus1[i] = (uint)reader.ReadExpGolomb();
                subLayerHrdParameters.cpb_size_value_minus1[i] = (uint)reader.ReadExpGolomb();
                if (sub_pic_hrd_params_present_flag != 0)
                {
                    subLayerHrdParameters.cpb_size_du_value_minus1[i] = (uint)reader.ReadExpGolomb();
                    subLayerHrdParameters.bit_rate_du_value_minus1[i] = (uint)reader.ReadExpGolomb();
                }
                subLayerHrdParameters.cbr_flag[i] = (int)reader.ReadBits(1);
            }

            return true;
        }
        /// <summary>
        /// Checks that the reader sits on rbsp_trailing_bits: a 1 stop bit, zero bits up to the
        /// byte boundary, then only zero bytes until the end of the stream. It returns false if any
        /// part is missing or non-zero.
        /// </summary>
        private static bool checkRbspTrailingBits(EndianBinaryReader reader)
        {
            if (reader.Position >= reader.BaseStream.Length)
                return false;

            // Check for stop bit
            if (reader.ReadBits(1) == 0)
                return false;

            // Skip zeroes until octet boundary reached
            if (reader.BitPosition > 0)
            {
                // Reads the 8 - BitPosition bits left in the current byte, all of which must be
                // zero.
                ulong bits = reader.ReadBits(8 - reader.BitPosition);
                if (bits != 0)
                    return false;
            }

            // Remaining bytes must be zero
            while (reader.Position < reader.BaseStream.Length)
            {
                // Every byte after the aligned stop bit must be zero.
                if (reader.ReadByte() != 0)
                    return false;
            }
            return true;
        }
        #endregion
        #endregion
    }
}
