using System;

namespace VAST.Codecs.H265
{
	/// <summary>
	/// H.265 NAL unit types
	/// </summary>
	public enum NalUnitTypes: byte
	{
		/// <summary>
		/// Unspecified uses 0xFF, outside the 6-bit type range, so it cannot clash with a real
		/// type.
		/// </summary>
		Unspecified		= 0xFF,
		/// <summary>
		/// Later members are numbered on from 0, so each value equals the 6-bit nal_unit_type
		/// field.
		/// </summary>
		TrailN			= 0,	// nal_unit_type  0 = Picture data VCL
		TrailR,					// nal_unit_type  1 = Picture data VCL
		TsaN,					// nal_unit_type  2 = Picture data VCL
		TsaR,					// nal_unit_type  3 = Picture data VCL
		StsaN,					// nal_unit_type  4 = Picture data VCL
		StsaR,					// nal_unit_type  5 = Picture data VCL
		RadlN,					// nal_unit_type  6 = Picture data VCL
		RadlR,					// nal_unit_type  7 = Picture data VCL
		RaslN,					// nal_unit_type  8 = Picture data VCL
		RaslR,					// nal_unit_type  9 = Picture data VCL
		ReservedVclN10,			// nal_unit_type 10 = Reserved
		ReservedVclR11,			// nal_unit_type 11 = Reserved
		ReservedVclN12,			// nal_unit_type 12 = Reserved
		ReservedVclR13,			// nal_unit_type 13 = Reserved
		ReservedVclN14,			// nal_unit_type 14 = Reserved
		ReservedVclR15,			// nal_unit_type 15 = Reserved
		BlaWLp,					// nal_unit_type 16 = Picture data VCL
		BlaWRadl,				// nal_unit_type 17 = Picture data VCL
		BlaNLp,					// nal_unit_type 18 = Picture data VCL
		IdrWRadl,				// nal_unit_type 19 = Picture data VCL
		IdrNLp,					// nal_unit_type 20 = Picture data VCL
		Cra,					// nal_unit_type 21 = Picture data VCL
		ReservedVcl22,			// nal_unit_type 22 = Reserved
		ReservedVcl23,			// nal_unit_type 23 = Reserved
		ReservedVcl24,			// nal_unit_type 24 = Reserved
		ReservedVcl25,			// nal_unit_type 25 = Reserved
		ReservedVcl26,			// nal_unit_type 26 = Reserved
		ReservedVcl27,			// nal_unit_type 27 = Reserved
		ReservedVcl28,			// nal_unit_type 28 = Reserved
		ReservedVcl29,			// nal_unit_type 29 = Reserved
		ReservedVcl30,			// nal_unit_type 30 = Reserved 
		ReservedVcl31,			// nal_unit_type 31 = Reserved
		Vps,					// nal_unit_type 32 = Parameter set non-VCL
		Sps,					// nal_unit_type 33 = Parameter set non-VCL
		Pps,					// nal_unit_type 34 = Parameter set non-VCL
		Aud,					// nal_unit_type 35 = Access unit delimiter non-VCL
		Eos,					// nal_unit_type 36 = End of sequence non-VCL
		Eob,					// nal_unit_type 37 = End of bitstream non-VCL
		Fd,						// nal_unit_type 38 = Filler data non-VCL
		PrefixSei,				// nal_unit_type 39 = Supplemental enhancement info non-VCL
		SuffixSei,				// nal_unit_type 40 = Supplemental enhancement info non-VCL
		ReservedNonVcl41,		// nal_unit_type 41 = Reserved
		ReservedNonVcl42,		// nal_unit_type 42 = Reserved
		ReservedNonVcl43,		// nal_unit_type 43 = Reserved
		ReservedNonVcl44,		// nal_unit_type 44 = Reserved
		ReservedNonVcl45,		// nal_unit_type 45 = Reserved
		ReservedNonVcl46,		// nal_unit_type 46 = Reserved
		ReservedNonVcl47,		// nal_unit_type 47 = Reserved
		/// <summary>
		/// Types 48 to 50 occur only in RTP payloads, for aggregation, fragmentation and PACI.
		/// </summary>
		RtpAp,					// nal_unit_type 48 = RTP
		RtpFu,					// nal_unit_type 49 = RTP
		RtpPaci,				// nal_unit_type 50 = RTP
		Unspecified51,			// nal_unit_type 51 = Unspecified non-VCL
		Unspecified52,			// nal_unit_type 52 = Unspecified non-VCL
		Unspecified53,			// nal_unit_type 53 = Unspecified non-VCL
		Unspecified54,			// nal_unit_type 54 = Unspecified non-VCL
		Unspecified55,			// nal_unit_type 55 = Unspecified non-VCL
		Unspecified56,			// nal_unit_type 56 = Unspecified non-VCL
		Unspecified57,			// nal_unit_type 57 = Unspecified non-VCL
		Unspecified58,			// nal_unit_type 58 = Unspecified non-VCL
		Unspecified59,			// nal_unit_type 59 = Unspecified non-VCL
		Unspecified60,			// nal_unit_type 60 = Unspecified non-VCL
		Unspecified61,			// nal_unit_type 61 = Unspecified non-VCL
		Unspecified62,			// nal_unit_type 62 = Unspecified non-VCL
		Unspecified63,			// nal_unit_type 63 = Unspecified non-VCL
		/// <summary>
		/// Size equals 64, the count of possible 6-bit types.
		/// </summary>
		Size,					// Size
	}

	/// <summary>
	/// H.265 SEI types
	/// </summary>
	public enum SeiPayloadTypes
	{
		/// <summary>
		/// -1 marks an unparsed type; real payload types are non-negative, and the list has gaps.
		/// </summary>
		Unspecified						= -1,
		BufferingPeriod					= 0,	// 0x00
		PicTiming						= 1,	// 0x01
		PanScanRect						= 2,	// 0x02
		Filler							= 3,	// 0x03
		UserDataRegisteredItu_t_t35		= 4,	// 0x04
		UserDataUnregistered			= 5,	// 0x05
		RecoveryPoint					= 6,	// 0x06
		SceneInfo						= 9,	// 0x09
		PictureSnapshot					= 15,	// 0x0F
		ProgressiveRefinementSegmentStart = 16,	// 0x10
		ProgressiveRefinementSegmentEnd	= 17,	// 0x11
		FilmGrainCharacteristics		= 19,	// 0x13
		PostFilterHint					= 22,	// 0x16
		ToneMappingInfo					= 23,	// 0x17
		FramePackingArrangement			= 45,	// 0x2D
		DisplayOrientation				= 47,	// 0x2F

		StructureOfPicturesInfo			= 128,	// 0x80
		ActiveParameterSets				= 129,	// 0x81
		DecodingUnitInfo				= 130,	// 0x82
		TemporalSubLayerZeroIndex		= 131,	// 0x83
		DecodedPictureHash				= 132,	// 0x84
		ScalableNesting					= 133,	// 0x85
		RegionRefreshInfo				= 134,	// 0x86
		NoDisplay						= 135,	// 0x87	
		TimeCode						= 136,	// 0x88
		MasteringDisplayColourVolume	= 137,	// 0x89
		SegmentedRectFramePackingArrangement = 138,	// 0x8A
		TemporalMotionConstrainedTileSets			 = 139,	// 0x8B
		ChromaResamplingFilterHint						 = 140,	// 0x8C
		KneeFunctionInfo								 = 141,	// 0x8D
		ColourRemappingInfo								 = 142,	// 0x8E
		DeinterlacedFieldIdentification					 = 143,	// 0x8F
		ContentLightLevelInfo							 = 144,	// 0x90
		HybridLogGamma1									 = 147,	// 0x93

		//Range extension SEI messages (Rec. ITU-T H.265 v3 (2015))
		LayersNotPresent					= 160,	// 0xA0
		InterLayerConstrainedTileSets		= 161,	// 0xA1
		BspNesting							= 162,	// 0xA2
		BspInitialArrivalTime				= 163,	// 0xA3
		SubBitstreamProperty				= 164,	// 0xA4
		AlphaChannelInfo					= 165,	// 0xA5
		OverlayInfo							= 166,	// 0xA6
		TemporalMvPredictionConstraints		= 167,	// 0xA7
		FrameFieldInfo						= 168,	// 0xA8

		ThreeDimensionalReferenceDisplaysInfo	= 176,	// 0xB0
		DepthRepresentationInfo					= 177,	// 0xB1
		MultiviewSceneInfo							= 178,	// 0xB2
		MultiviewAcquisitionInfo					= 179,	// 0xB3
		MultiviewViewPosition						= 180,	// 0xB4
		HybridLogGamma2								= 182,	// 0xB6
	}
}
