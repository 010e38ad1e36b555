/*
 * Decodes the header bytes at the start of an MPEG-4 Part 2 visual stream and exposes the decoded
 * values (frame size, frame rate, profile and level, bit rate, B-frame use, pixel aspect ratio) as
 * read-only properties. Parse wraps the input in a bit reader and walks the nested headers in
 * stream order: sequence start code and profile byte, then the visual object, its optional video
 * signal type, then the video object layer with its optional complexity header and quantiser
 * matrices. Every step writes into one shared VisualObjectSequence tree, which the properties read
 * afterwards, so Parse must run before the properties report anything other than zero-based
 * defaults. FindVopStart is a separate static byte scanner that does not touch that state.
 */
using System;
using System.IO;
using VAST.Common;
using VAST.Platform;

namespace VAST.Codecs.Mpeg4
{
	/// <summary>
	/// Parses Mpeg4 Configuration bytes.
	/// It reads the first Configuration Bytes of an Mpeg4 Part 2 Asp Stream (Visual Object Sequence)
		/// </summary>	 	 
	public class ConfigurationParser
	{
		#region Configuration
		/// <summary>
		/// Keeps a reference to the buffer passed to the most recent Parse call.
		/// </summary>
		private byte[] data = null;
		/// <summary>
		/// Created once with the parser and reused by every Parse call, so a field that a later
		/// buffer does not contain keeps the value decoded from an earlier buffer.
		/// </summary>
		private VisualObjectSequence vos = new VisualObjectSequence();
		#endregion

		#region properties
		
		/// <summary>
		/// Gets the Width of the Stream
		/// </summary>
		public int Width
        {
			// Read from the layer header; it is only set when the layer shape is rectangular,
			// otherwise it stays 0 or keeps an earlier value.
			get { return this.vos.sVisualObject.sVideoObjectLayer.video_object_layer_width; }
		}
		/// <summary>
		/// Gets the Height of the Stream
		/// </summary>
        public int Height
        {
			get { return this.vos.sVisualObject.sVideoObjectLayer.video_object_layer_height; }
		}
		/// <summary>
		/// Gets the FrameRate
		/// </summary>
		public Rational FrameRate
        {
			get 
			{
				Rational r = new Rational();
				VideoObjectLayer vol = this.vos.sVisualObject.sVideoObjectLayer;
				// Both values must be non-zero, so a stream without a fixed rate (increment never
				// read) or with no resolution returns a default-constructed Rational instead of
				// dividing by zero later. Example: resolution 30000 and increment 1001 give
				// 30000/1001.
				if (vol.vop_time_increment_resolution != 0 && vol.fixed_vop_time_increment != 0)
                {
					r.Num = vol.vop_time_increment_resolution;
					r.Den = vol.fixed_vop_time_increment;			
				}
				return r;
			}
		}

		/// <summary>
		/// Gets the Profile and Level indication value
		/// </summary>
		public int ProfileLevel
        {
			get
			{
				return this.vos.profile_and_level_indication;
			}
		}

		/// <summary>
		/// Gets the Profile
		/// </summary>
		public int Profile
        {
			get
			{
				// The upper four bits of the indication byte; for example 0xF5 gives profile 15.
				return (this.vos.profile_and_level_indication >> 4) & 0xf;
			}
		}

		/// <summary>
		/// Gets the Level
		/// </summary>
		public int Level
        {
			get
			{
				// The lower four bits of the indication byte; for example 0xF5 gives level 5.
				return this.vos.profile_and_level_indication & 0xf;
			}
		}

		/// <summary>
		/// Gets the Bitrate of the stream
		/// </summary>
        public int Bitrate
        {
			get
			{
				VideoObjectLayer vol = this.vos.sVisualObject.sVideoObjectLayer;
				// The bit rate is split into two 15-bit halves that are joined back into 30 bits
				// and scaled by 400. Example: first half 0 and latter half 2500 give 2500 * 400 =
				// 1,000,000. Both halves stay 0 unless the VBV parameters were present, so the
				// result is then 0.
				return ((vol.first_half_bit_rate << 15 | vol.latter_half_bit_rate) * 400);
			}
		}

        public bool HaveBFrames
        {
			get
			{
				VideoObjectLayer vol = this.vos.sVisualObject.sVideoObjectLayer;
				// low_delay is only read when control parameters are present; otherwise it stays 0
				// and this property reports true.
				return (vol.low_delay == 0 ? true : false);
			}
		}


		public Rational AspectRatio
        {
			get
			{
				Rational ar = new Rational();
				VideoObjectLayer vol = this.vos.sVisualObject.sVideoObjectLayer;
				int aspect = vol.aspect_ratio_info;
                // Codes 1 to 5 map to fixed ratios, 15 takes the explicit width and height read
                // from the stream, and any other code (0 or 6 to 14) returns a default-constructed
                // Rational. Example: code 2 gives 12:11.
                switch (aspect)
                {
	                case 1: // sar 1:1
                        ar.Num=ar.Den=1;
		                break;
	
	                case 2: // sar 12:11
		                ar.Num = 12;
		                ar.Den = 11;
		                break;
	
	                case 3: // sar 10:11
		                ar.Num = 10;
		                ar.Den = 11;
		                break;
	
	                case 4: // sar 16:11
		                ar.Num = 16;
		                ar.Den = 11;
		                break;
	
	                case 5: // sar 40:33
		                ar.Num = 40;
		                ar.Den = 33;
		                break;
	                case 15:        /* ext_par */
		                ar.Num = vol.par_width;
		                ar.Den = vol.par_height;
		                break;
	
	                default: // unknown
		                break;
                }
				return ar;
			}
		}
		#endregion

		#region ctor
		public ConfigurationParser()
		{
			
		}
		#endregion
	
		#region Parse
		/// <summary>
		/// Parse the Configuration Bytes.
		/// </summary>
		/// <param name="buffer">stream data</param>
		/// <returns>always 1</returns>
		public int Parse(byte[] buffer)
        {
			this.data = buffer;
			// The platform resolver supplies the packet buffer that wraps the caller's array for
			// the bit reader.
			PacketBuffer pb=Resolver.Current.CreatePacketBuffer(this.data);
			// The buffer's actual size is set to its full size so the reader can use every byte of
			// the input.
			pb.ActualSize=pb.Size;
			// The reader is disposed when parsing ends; decoded values remain in the shared
			// sequence tree.
			using (EndianBinaryReader reader=new EndianBinaryReader(new PacketBufferStream(pb)))
			{
				this.parse(vos, reader);
			}

			// The result is constant and carries no success information; a short or malformed
			// buffer surfaces only through whatever the reader does when it runs out of data.
			return 1;
		}

		#endregion

		#region static methods
		#region FindVopStart
		/// <summary>
		/// Returns the next VopStartIndex from buffer start position.
		/// </summary>
		/// <param name="buffer">the buffer to parse</param>
		/// <param name="startPosition">start position</param>
		/// <param name="bufferLength">end position</param>
		/// <returns>index of the first vop start code, -1 = could not find</returns>
		public static int FindVopStart(byte[] buffer, int startPosition, int bufferLength)
        {
			// Slides a four-byte window one byte at a time and builds a big-endian 32-bit value
			// from it, returning the index of the window's first byte on a match. bufferLength is
			// an absolute end index, not a count from startPosition; with startPosition 0 and
			// bufferLength 10 the windows start at indices 0 through 5.
			int i=startPosition;
			while (i+4 < bufferLength)
            {
				StartCodes sc=(StartCodes)(uint)(buffer[i] << 24 | buffer[i+1] << 16 | buffer[i+2] << 8 | buffer[i+3]);

				if ( sc != StartCodes.Vop)
					i++;
				else
					return i; //found VopStart
			}
			return -1; //could not find vop start
		}
		#endregion
		#endregion

		#region Parser
		/// <summary>
		/// Raw Parser for Visual_Object_Sequence (eg: Configuration Bytes)
		/// </summary>
		/// <param name="vos">visual sequence struct</param>
		/// <param name="reader">data reader</param>
		private void parse(VisualObjectSequence vos, EndianBinaryReader reader)
        {
			// The first 32 bits are stored as the sequence start code without being checked
			// against any expected value.
			vos.visual_object_sequence_start_code= (int)reader.ReadBits(32);
			vos.profile_and_level_indication = (int)reader.ReadBits(8);
			StartCodes startcode=0;
			// Each 32-bit value equal to the user-data code triggers a user-data read; the first
			// value that is not user data ends the loop and is not stored, and the visual object
			// parser continues from there.
			while (((startcode=(StartCodes)reader.ReadBits(32))==StartCodes.UserData))	
			{
				vos.nIs_User_data=1;
				parseUserData(vos.sUser_data, reader);
			}
			parseVisualObject(vos.sVisualObject, reader);
			// The end code is not read from the stream; it is simply cleared.
			vos.visual_object_sequence_end_code = 0;
		}
		/// <summary>
		/// Raw Parser for Visual Object
		/// </summary>
		/// <param name="vo">visual object struct</param>
		/// <param name="reader">BinaryReader</param>
		private void parseVisualObject(VisualObject vo, EndianBinaryReader reader)
        {
			// The visual object start code is stored without validation.
			vo.visual_object_start_code=(int)reader.ReadBits(32);
			vo.is_visual_object_identifier=(int)reader.ReadBits(1);
			// Verid and priority are present only when the identifier flag is set; otherwise both
			// keep their previous or zero values.
			if (vo.is_visual_object_identifier!=0)
            {
				vo.visual_object_verid=(int)reader.ReadBits(4);
				vo.visual_object_priority=(int)reader.ReadBits(3);
			}
			vo.visual_object_type=(int)reader.ReadBits(4);
			// VIDEO_ID
			if (vo.visual_object_type==(int)VisualObjectType.VideoID)
            {
				parseVideoSignalType(vo.sVideo_signal_type, reader);
			}
			// Fill all remaining bits of a byte with 0 bits
			if (reader.BaseStream.BitPosition!=0)
            {
				reader.BaseStream.Position++;
				reader.BaseStream.BitPosition=0;
			}
			StartCodes startcode=0;
			// Same user-data loop as at the sequence level; the visual object keeps only the last
			// user-data byte it sees.
			while (((startcode=(StartCodes)reader.ReadBits(32))==StartCodes.UserData))
            {
				vo.nIs_User_data=1;
				parseUserData(vo.sUser_data, reader);
			}

			if (vo.visual_object_type==(int)VisualObjectType.VideoID)
            {
				// Stores the 32-bit video object start code and then parses the layer that follows
				// it.
				vo.video_object_start_code= (int)reader.ReadBits(32);
				parseVideoObjectLayer(vo.sVideoObjectLayer, reader);
			}
		}
	
		private void parseVideoSignalType(VideoSignalType vst, EndianBinaryReader reader)
        {
			// Format, range and colour description are read only when this flag is set; the three
			// colour fields need the colour description flag as well.
			vst.nvideo_signal_type=(int)reader.ReadBits(1);
			if (vst.nvideo_signal_type!=0)
            {
				vst.video_format=(int)reader.ReadBits(3);
				vst.video_range=(int)reader.ReadBits(1);
				vst.colour_description=(int)reader.ReadBits(1);
				if (vst.colour_description!=0)
                {
					vst.colour_primaries=(int)reader.ReadBits(8);
					vst.transfer_characteristics=(int)reader.ReadBits(8);
					vst.matrix_coefficients=(int)reader.ReadBits(8);
				}
			}
		}
		/// <summary>
		/// Reads just one byte after a user-data start code, so each user-data block contributes
		/// one byte, and a later block overwrites the same UserData instance.
		/// </summary>
		private void parseUserData(UserData ud, EndianBinaryReader reader)
        {
			// start code already eaten
			ud.user_data_start_code=(int)StartCodes.UserData;
			ud.user_data=(int)reader.ReadBits(8);
		}
		private void parseVideoObjectLayer(VideoObjectLayer vol, EndianBinaryReader reader)
		{
			// The low byte of this 32-bit value selects the branch: 0x20 to 0x2F leads to the full
			// layer header below, any other value leads to a single-bit read.
			int show_bits=(int)reader.ReadBits(32);
			
			if ((show_bits & 0xff) >= 0x20 
				&& (show_bits & 0xff) <= 0x2f)
            {
				// Set to 1 in the branch that decodes the full layer header.
				vol.short_video_header = 1;
				vol.video_object_layer_start_code=(int)reader.ReadBits(32);
				vol.random_accessible_vol=(int)reader.ReadBits(1);
				vol.video_object_type_indication=(int)reader.ReadBits(8);
				vol.is_object_layer_identifier=(int)reader.ReadBits(1);
				// Without a layer identifier the verid defaults to 1, which later decides the
				// sprite field width and whether shape-extension, sadct, newpred and
				// reduced-resolution fields exist.
				if (vol.is_object_layer_identifier!=0)
                {
					vol.video_object_layer_verid=(int)reader.ReadBits(4);
					vol.video_object_layer_priority=(int)reader.ReadBits(3);
				}
                else
                {
					vol.video_object_layer_verid = 0x01;
				}

				vol.aspect_ratio_info=(int)reader.ReadBits(4);
				// Only aspect code 15 carries explicit 8-bit width and height values; AspectRatio
				// relies on this.
				if (vol.aspect_ratio_info==15)
				{
					vol.par_width=(int)reader.ReadBits(8);
					vol.par_height=(int)reader.ReadBits(8);
				}

				vol.vol_control_parameters=(int)reader.ReadBits(1);
				// Chroma format, low_delay and the VBV block appear only when control parameters
				// are flagged, so Bitrate and HaveBFrames depend on this flag.
				if (vol.vol_control_parameters!=0)
                {
					vol.chroma_format=(int)reader.ReadBits(2);
					vol.low_delay=(int)reader.ReadBits(1);
					vol.vbv_parameters=(int)reader.ReadBits(1);
					// The VBV data is read as 15-bit halves separated by marker bits; the marker
					// bits are stored but not checked.
					if (vol.vbv_parameters!=0)
					{
						vol.first_half_bit_rate=(int)reader.ReadBits(15);
						vol.first_half_marker_bit=(int)reader.ReadBits(1);
						vol.latter_half_bit_rate=(int)reader.ReadBits(15);
						vol.latter_half_marker_bit=(int)reader.ReadBits(1);
						vol.first_half_vbv_buffer_size=(int)reader.ReadBits(15);
						vol.first_half_vbv_buffer_size_marker_bit = (int)reader.ReadBits(1);
						vol.latter_half_vbv_buffer_size = (int)reader.ReadBits(3);
						vol.first_half_vbv_occupancy = (int)reader.ReadBits(11);
						vol.first_half_vbv_occupancy_marker_bit = (int)reader.ReadBits(1);
						vol.latter_half_vbv_occupancy = (int)reader.ReadBits(15);
						vol.latter_half_vbv_occupancy_marker_bit = (int)reader.ReadBits(1);
					}
				}

				// The 2-bit shape code controls which of the following fields are present.
				vol.video_object_layer_shape=(VideoObjectLayerShapeTypes)(byte)reader.ReadBits(2);
				// The 4-bit shape extension exists only for grayscale shape in layers whose verid
				// is not 1.
				if (vol.video_object_layer_shape == VideoObjectLayerShapeTypes.Grayscale && vol.video_object_layer_verid != 1)
                {
					vol.video_object_layer_shape_extension=(int)reader.ReadBits(4);
				}

				vol.video_object_layer_shape_marker_bit=(int)reader.ReadBits(1);
				vol.vop_time_increment_resolution = (int)reader.ReadBits(16);
				vol.vop_time_increment_resolution_marker_bit=(int)reader.ReadBits(1);
				vol.fixed_vop_rate=(int)reader.ReadBits(1);
				// The fixed increment uses just enough bits to hold the resolution value: the loop
				// counts how many halvings reach zero. Example: 30000 needs 15 bits, since 16384
				// <= 30000 < 32768; a resolution of 1 gives 1 bit and a resolution of 0 gives 0
				// bits.
				if (vol.fixed_vop_rate!=0)
                {
					int nbits = 0;
					for (int i = vol.vop_time_increment_resolution; i > 0; i /= 2)
						++nbits;

					vol.fixed_vop_time_increment=(int)reader.ReadBits(nbits);
				}

				// limit to binary, binary_only and rectangle shape 
				if (vol.video_object_layer_shape != VideoObjectLayerShapeTypes.BinaryOnly)
                {
					// Width and height, 13 bits each, exist only for rectangular shape; other
					// non-binary-only shapes skip directly to the interlaced flag.
					if (vol.video_object_layer_shape == VideoObjectLayerShapeTypes.Rectangular)
					{
						vol.fixed_vop_time_increment_marker_bit=(int)reader.ReadBits(1);
						vol.video_object_layer_width=(int)reader.ReadBits(13);
						vol.video_object_layer_width_marker_bit=(int)reader.ReadBits(1);
						vol.video_object_layer_height=(int)reader.ReadBits(13);
						vol.video_object_layer_height_marker_bit = (int)reader.ReadBits(1);
					}
					vol.interlaced=(int)reader.ReadBits(1);
					vol.obmc_disable=(int)reader.ReadBits(1);
					// The sprite mode is 1 bit wide for verid 1 and 2 bits otherwise, so the verid
					// default set earlier changes how many bits are consumed here.
					if (vol.video_object_layer_verid==1)
                    {
						vol.sprite_enable=(int)reader.ReadBits(1);
					}
                    else
                    {
						vol.sprite_enable=(int)reader.ReadBits(2);
					}

					// Sprite dimensions and coordinates are read only for the static mode, while
					// warping points, accuracy and brightness change are read for both static and
					// GMC; only GMC adds the low-latency flag.
					if (vol.sprite_enable==(int)SpriteModes.Static || vol.sprite_enable==(int)SpriteModes.GMC)
                    {
						if (vol.sprite_enable != (int)SpriteModes.GMC)
						{
							vol.sprite_width=(int)reader.ReadBits(13);
							vol.sprite_width_marker_bit=(int)reader.ReadBits(1);
							vol.sprite_height=(int)reader.ReadBits(13);
							vol.sprite_height_marker_bit=(int)reader.ReadBits(1);
							vol.sprite_left_coordinate=(int)reader.ReadBits(13);
							vol.sprite_left_coordinate_marker_bit=(int)reader.ReadBits(1);
							vol.sprite_top_coordinate=(int)reader.ReadBits(13);
							vol.sprite_top_coordinate_marker_bit=(int)reader.ReadBits(1);
						}
						vol.no_of_sprite_warping_points=(int)reader.ReadBits(6);
						vol.sprite_warping_accuracy=(int)reader.ReadBits(2);
						vol.sprite_brightness_change=(int)reader.ReadBits(1);
						if (vol.sprite_enable == (int)SpriteModes.GMC)
                        {
							vol.low_latency_sprite_enable=(int)reader.ReadBits(1);
						}
					}

					// The sadct flag exists only for layers with verid other than 1 and a
					// non-rectangular shape.
					if (vol.video_object_layer_verid!=1 && (int)vol.video_object_layer_shape!=(int)VideoObjectLayerShapeTypes.Rectangular)
					{ 
						vol.sadct_disable=(int)reader.ReadBits(1);
					}

					vol.not_8_bit=(int)reader.ReadBits(1);
					// Quant precision and bits per pixel, 4 bits each, follow only when the
					// not-8-bit flag is set.
					if (vol.not_8_bit!=0)
                    {
						vol.quant_precision=(int)reader.ReadBits(4);
						vol.bits_per_pixel=(int)reader.ReadBits(4);
					}

					// Grayscale shape adds three single-bit composition fields here.
					if (vol.video_object_layer_shape == VideoObjectLayerShapeTypes.Grayscale)
                    {
						vol.no_gray_quant_update=(int)reader.ReadBits(1);
						vol.composition_method=(int)reader.ReadBits(1);
						vol.linear_composition=(int)reader.ReadBits(1);
					}

					vol.quant_type=(int)reader.ReadBits(1);
					// Custom matrices can follow only when quant type is set, each one guarded by
					// its own load flag; grayscale shape adds a second pair.
					if (vol.quant_type!=0)
                    {
						vol.load_intra_quant_mat=(int)reader.ReadBits(1);
						if (vol.load_intra_quant_mat!=0)
						{
							parseQuantMat(vol.intra_quant_mat, reader);
						}

						vol.load_nonintra_quant_mat=(int)reader.ReadBits(1);
						if (vol.load_nonintra_quant_mat!=0)
						{
							parseQuantMat(vol.nonintra_quant_mat, reader);
						}

                        if (vol.video_object_layer_shape == VideoObjectLayerShapeTypes.Grayscale)
						{
							vol.load_intra_quant_mat_grayscale=(int)reader.ReadBits(1);
							if (vol.load_intra_quant_mat_grayscale!=0)
							{
								parseQuantMat(vol.intra_quant_mat_grayscale, reader);
							}

							vol.load_nonintra_quant_mat_grayscale=(int)reader.ReadBits(1);
							if (vol.load_nonintra_quant_mat_grayscale!=0)
							{
								parseQuantMat(vol.nonintra_quant_mat_grayscale, reader);
							}
						}
					}

					// Set to zero without consuming a bit, so the stream position is unchanged
					// here.
					vol.quarter_sample=0;
					vol.complexity_estimation_disable=(int)reader.ReadBits(1);
					// A zero flag means complexity estimation is enabled and its header follows.
					if (vol.complexity_estimation_disable==0)
						parseVopComplexityEstimationHeader(vol.sDefine_vop_complexity_estimation_header, reader);

					vol.resync_marker_disable=(int)reader.ReadBits(1);
					vol.data_partitioned=(int)reader.ReadBits(1);
					if (vol.data_partitioned!=0)
                    {
						vol.reversible_vlc=(int)reader.ReadBits(1);
					}

					// Newpred and reduced-resolution fields exist only when verid is not 1; the
					// two newpred detail fields need the newpred flag as well.
					if (vol.video_object_layer_verid != 1)
                    {
						vol.newpred_enable=(int)reader.ReadBits(1);
						if (vol.newpred_enable!=0)
                        {
							vol.requested_upstream_message_type=(int)reader.ReadBits(2);
							vol.newpred_segment_type=(int)reader.ReadBits(1);
						}
						vol.reduced_resolution_vop_enable=(int)reader.ReadBits(1);
					}

					vol.scalability=(int)reader.ReadBits(1);
					// Scalability parameters, one 4-bit layer id and four 5-bit sampling factors,
					// follow only when the flag is set.
					if (vol.scalability!=0)
                    {
						vol.hierarchy_type=(int)reader.ReadBits(1);
						vol.ref_layer_id=(int)reader.ReadBits(4);
						vol.ref_layer_sampling_direc=(int)reader.ReadBits(1);
						vol.hor_sampling_factor_n=(int)reader.ReadBits(5);
						vol.hor_sampling_factor_m=(int)reader.ReadBits(5);
						vol.vert_sampling_factor_n=(int)reader.ReadBits(5);
						vol.vert_sampling_factor_m=(int)reader.ReadBits(5);
						vol.enhancement_type=(int)reader.ReadBits(1);
					}
				}
                else
				{ /* vol->shape == VIDOBJLAYER_SHAPE_BINARY_ONLY */

					// For binary-only shape just the scalability block (verid other than 1) and
					// the resync flag are read, so width, height and the quantiser fields keep
					// earlier or zero values.
					if (vol.video_object_layer_verid != 1)
                    {
						vol.scalability=(int)reader.ReadBits(1);
						if (vol.scalability!=0)
						{
							vol.ref_layer_id=(int)reader.ReadBits(4);
							vol.shape_hor_sampling_factor_n=(int)reader.ReadBits(5);
							vol.shape_hor_sampling_factor_m=(int)reader.ReadBits(5);
							vol.shape_vert_sampling_factor_n=(int)reader.ReadBits(5);
							vol.shape_vert_sampling_factor_m=(int)reader.ReadBits(5);	
						}
					}

					vol.resync_marker_disable=(int)reader.ReadBits(1);
				}

				// fill these entries with defaults 
				vol.use_ref_shape = 0;
				vol.use_ref_texture = 0;
			
				vol.stuffing_start_code = 0;
				vol.stuffing_byte = 0;

				// Fill all remaining bits of a byte with 0 bits
				if (reader.BaseStream.BitPosition!=0)
                {
					reader.BaseStream.Position++;
					reader.BaseStream.BitPosition=0;
				}

                StartCodes startcode = 0;
                while (((startcode = (StartCodes)reader.ReadBits(32)) == StartCodes.UserData))
                {
                    vol.nIs_User_data = 1;
                    parseUserData(vol.sUser_data, reader);
                }
            } 
			else
            {
				// Outside the 0x20 to 0x2F range only one bit is read; no size, rate or aspect
				// fields are decoded, so the properties keep earlier or zero values.
				vol.short_video_header=(int)reader.ReadBits(1);
			}
		}
		
		private void parseVopComplexityEstimationHeader(VopComplexityEstimationHeader vceh, EndianBinaryReader reader)
        {
			vceh.estimation_method=(int)reader.ReadBits(2);
			// Only the default and Type1 methods carry further fields; any other 2-bit value ends
			// the header after the method itself.
			if (vceh.estimation_method==(int)EstimationMethods.Default || vceh.estimation_method==(int)EstimationMethods.Type1)
            {
				vceh.shape_complexity_estimation_disable=(int)reader.ReadBits(1);
				// The six shape flags are read when this disable flag is non-zero, and the texture
				// set 1 and set 2 flags follow the same pattern.
				if (vceh.shape_complexity_estimation_disable != 0)
                {
					vceh.opaque=(int)reader.ReadBits(1);
					vceh.transparent=(int)reader.ReadBits(1);
					vceh.intra_cae=(int)reader.ReadBits(1);
					vceh.inter_cae=(int)reader.ReadBits(1);
					vceh.no_update=(int)reader.ReadBits(1);
					vceh.upsampling=(int)reader.ReadBits(1);
				}

				vceh.texture_complexity_estimation_set_1_disable=(int)reader.ReadBits(1);
				if (vceh.texture_complexity_estimation_set_1_disable!=0)
                {
					vceh.intra_blocks=(int)reader.ReadBits(1);
					vceh.inter_blocks=(int)reader.ReadBits(1);
					vceh.inter4v_blocks=(int)reader.ReadBits(1);
					vceh.not_coded_blocks=(int)reader.ReadBits(1);
				}
				vceh.texture_complexity_estimation_set_1_disable_marker_bit = (int)reader.ReadBits(1);
		
				vceh.texture_complexity_estimation_set_2_disable=(int)reader.ReadBits(1);
				if (vceh.texture_complexity_estimation_set_2_disable!=0)
                {
					vceh.dct_coefs=(int)reader.ReadBits(1);
					vceh.dct_lines=(int)reader.ReadBits(1);
					vceh.vlc_symbols=(int)reader.ReadBits(1);
					vceh.vlc_bits=(int)reader.ReadBits(1);
				}
				vceh.motion_compensation_complexity_disable=(int)reader.ReadBits(1);
				// Unlike the flags above, the six motion-compensation flags are read when this
				// disable flag is zero.
				if (vceh.motion_compensation_complexity_disable==0)
                {
					vceh.apm=(int)reader.ReadBits(1);
					vceh.npm=(int)reader.ReadBits(1);
					vceh.interpolate_mc_q=(int)reader.ReadBits(1);
					vceh.forw_back_mc_q=(int)reader.ReadBits(1);
					vceh.halfpel2=(int)reader.ReadBits(1);
					vceh.halfpel4=(int)reader.ReadBits(1);
				}
				vceh.halfpel4_marker_bit=(int)reader.ReadBits(1);

				// Type1 adds the version-2 block, whose sadct and quarterpel flags are read only
				// when its disable flag is zero.
				if (vceh.estimation_method==(int)EstimationMethods.Type1)
                {
					vceh.version2_complexity_estimation_disable=(int)reader.ReadBits(1);
					if (vceh.version2_complexity_estimation_disable== 0 )
                    {
						vceh.sadct=(int)reader.ReadBits(1);
						vceh.quarterpel=(int)reader.ReadBits(1);
					}
				}
			}
		}
		
		private void parseQuantMat(int[] pmat, EndianBinaryReader reader)
        {
			// Reads up to 64 byte values in order; a zero value stops reading and fills the
			// remaining entries from the value before it. Example: input 8, 16, 0 leaves entry 2
			// at 0 and sets entries 3 through 63 to 16, and no further bytes are consumed.
			for (int i = 0; i < 64; i++)
            {
				pmat[i] = (int)reader.ReadBits(8);
				if (pmat[i] == 0)
                {
					int j;
					for (j = i+1; j < 64; j++)
                    {
						pmat[j] = pmat[i-1];
					}
					// Setting i to 64 ends the outer loop once the fill is done.
					i = 64;
				}
			}
		}
		#endregion

		#region Structs
		/// <summary>
		/// Holds the optional colour and format fields of a visual object; all stay 0 unless their
		/// flags were read as set.
		/// </summary>
		private class VideoSignalType
		{
			public int nvideo_signal_type;
			public int video_format;			  					
			public int video_range;			  					
			public int colour_description;	
			public int colour_primaries;	
			public int transfer_characteristics;
			public int matrix_coefficients; 
		}

		/// <summary>
		/// Holds the complexity-estimation flags; which fields are filled depends on the estimation
		/// method and on each group's disable flag.
		/// </summary>
		private class VopComplexityEstimationHeader
        {
			public int estimation_method;
			public int shape_complexity_estimation_disable;
			public int opaque; 
			public int transparent; 
			public int  intra_cae;  
			public int  inter_cae; 
			public int  no_update; 
			public int  upsampling; 
			public int  texture_complexity_estimation_set_1_disable;
			public int  intra_blocks; 
			public int  inter_blocks; 
			public int  inter4v_blocks; 
			public int  not_coded_blocks; 
			public int  texture_complexity_estimation_set_1_disable_marker_bit;
			public int  texture_complexity_estimation_set_2_disable;
			public int  dct_coefs; 
			public int  dct_lines; 
			public int  vlc_symbols; 
			public int  vlc_bits; 
			public int  motion_compensation_complexity_disable;
			public int  apm;
			public int  npm; 
			public int  interpolate_mc_q;
			public int  forw_back_mc_q;  
			public int  halfpel2; 
			public int  halfpel4;  
			public int  halfpel4_marker_bit;
			public int  version2_complexity_estimation_disable;
			public int  sadct;
			public int  quarterpel;
		}

		/// <summary>
		/// Holds a user-data start code and the single byte that the parser reads after it.
		/// </summary>
		private class UserData
        {
			public int user_data_start_code;
			public int user_data;
		}

		/// <summary>
		/// Decoded video object layer header; fields not present in the bitstream stay 0 or keep
		/// earlier values, and the four 64-entry arrays are filled only when their load flags are
		/// set.
		/// </summary>
		private class VideoObjectLayer
		{
			public int short_video_header;
			public int video_object_layer_start_code;
			public int random_accessible_vol; 
			public int video_object_type_indication;
			public int is_object_layer_identifier;
			public int video_object_layer_verid;
			public int video_object_layer_priority; 
			public int aspect_ratio_info;
			public int par_width; 
			public int par_height; 
			public int vol_control_parameters;
			public int chroma_format;
			public int low_delay; 
			public int vbv_parameters;
			public int first_half_bit_rate;
			public int first_half_marker_bit; 
			public int latter_half_bit_rate;
			public int latter_half_marker_bit; 
			public int first_half_vbv_buffer_size;
			public int first_half_vbv_buffer_size_marker_bit;
			public int latter_half_vbv_buffer_size; 
			public int first_half_vbv_occupancy; 
			public int first_half_vbv_occupancy_marker_bit; 
			public int  latter_half_vbv_occupancy; 
			public int  latter_half_vbv_occupancy_marker_bit;
			public VideoObjectLayerShapeTypes video_object_layer_shape; 
			public int  video_object_layer_shape_extension;
			public int  video_object_layer_shape_marker_bit;
			public int  vop_time_increment_resolution;
			public int  vop_time_increment_resolution_marker_bit;
			public int  fixed_vop_rate;
			public int  fixed_vop_time_increment;
			public int  fixed_vop_time_increment_marker_bit;
			public int video_object_layer_width;
			public int video_object_layer_width_marker_bit; 
			public int  video_object_layer_height; 
			public int  video_object_layer_height_marker_bit;
			public int  interlaced;  
			public int  obmc_disable;  
			public int  sprite_enable;  
			public int  sprite_width; 
			public int  sprite_width_marker_bit; 
			public int  sprite_height; 
			public int  sprite_height_marker_bit;
			public int  sprite_left_coordinate; 
			public int  sprite_left_coordinate_marker_bit;
			public int  sprite_top_coordinate; 
			public int  sprite_top_coordinate_marker_bit;
			public int  no_of_sprite_warping_points; 
			public int  sprite_warping_accuracy;  
			public int  sprite_brightness_change; 
			public int  low_latency_sprite_enable;
			public int  sadct_disable; 
			public int  not_8_bit; 
			public int  quant_precision;   
			public int  bits_per_pixel;  
			public int  no_gray_quant_update;
			public int  composition_method; 
			public int  linear_composition; 
			public int  quant_type;  
			public int  load_intra_quant_mat; 
			public int  load_nonintra_quant_mat; 
			public int  load_intra_quant_mat_grayscale;
			public int  load_nonintra_quant_mat_grayscale; 
			public int  quarter_sample; 
			public int  complexity_estimation_disable;
			public int  resync_marker_disable;  
			public int  data_partitioned; 
			public int  reversible_vlc; 
			public int  newpred_enable; 
			public int  requested_upstream_message_type; 
			public int  newpred_segment_type; 
			public int  reduced_resolution_vop_enable;
			public int  scalability; 
			public int  hierarchy_type; 
			public int  ref_layer_id;  
			public int  ref_layer_sampling_direc; 
			public int  hor_sampling_factor_n; 
			public int  hor_sampling_factor_m; 
			public int  vert_sampling_factor_n;
			public int  vert_sampling_factor_m; 
			public int  enhancement_type; 
			public int  use_ref_shape;  
			public int  use_ref_texture;  
			public int  shape_hor_sampling_factor_n;
			public int  shape_hor_sampling_factor_m;
			public int  shape_vert_sampling_factor_n;
			public int  shape_vert_sampling_factor_m;
			public int  nIs_User_data;
			public int  stuffing_start_code;  
			public int  stuffing_byte;
			public int[] intra_quant_mat = new int[64]; 
			public int[] nonintra_quant_mat = new int[64]; 
			public int[] intra_quant_mat_grayscale = new int[64]; 
			public int[] nonintra_quant_mat_grayscale = new int[64];
			public VopComplexityEstimationHeader sDefine_vop_complexity_estimation_header = new VopComplexityEstimationHeader();
			public UserData sUser_data = new UserData();
		}

		/// <summary>
		/// Decoded visual object; it owns the signal type, user data and the one video object layer
		/// read for video-type objects.
		/// </summary>
		private class VisualObject
		{
			public int visual_object_start_code;
			public int is_visual_object_identifier;
			public int visual_object_verid;
			public int visual_object_priority; 
			public int visual_object_type; 
			public VideoSignalType sVideo_signal_type = new VideoSignalType();
			public int nIs_User_data;
			public UserData sUser_data = new UserData();
			public int video_object_start_code;
			public VideoObjectLayer sVideoObjectLayer = new VideoObjectLayer();
		}
		
		/// <summary>
		/// Root of the decoded tree, holding the profile and level byte and the single visual
		/// object that the properties read from.
		/// </summary>
		private class VisualObjectSequence
		{
			public int visual_object_sequence_start_code;
			public int profile_and_level_indication;
			public int nIs_User_data;
			public UserData sUser_data = new UserData();
			public VisualObject sVisualObject = new VisualObject();
			public int visual_object_sequence_end_code;
		}
		#endregion
	}
}
