/*
 * Defines byte-valued enumerations for MPEG-2 video headers and systems streams: the picture
 * coding type field, the start code byte that follows a 00 00 01 prefix, and the four-bit
 * extension start code identifier. The values match the MPEG-2 tables, so a byte read from a
 * bitstream can be cast to these enums.
 */
namespace VAST.Codecs.Mpeg2
{
	/// <summary>
	/// MPEG-2 picture coding types
	/// </summary>
	public enum PictureCodingType : byte
	{
		/// <summary>
		/// Zero is forbidden in the three-bit picture_coding_type field, so reading it points to a
		/// corrupt or misaligned picture header.
		/// </summary>
		Forbidden = 0,
		I         = 1,
		P         = 2,
		B         = 3,
		/// <summary>
		/// D marks DC-intra-coded pictures, which come from MPEG-1 and carry only DC coefficients.
		/// </summary>
		D         = 4,
		/// <summary>
		/// Values 5 to 7 fill out the three-bit field, so any value read from it casts to a named
		/// member.
		/// </summary>
		Reserved5 = 5,
		Reserved6 = 6,
		Reserved7 = 7,
	}

	/// <summary>
	/// MPEG-2 start codes
	/// </summary>
	public enum StartCodes : byte
	{
		/// <summary>
		/// The byte after the 00 00 01 prefix selects the header kind, and 0x00 starts a picture
		/// header.
		/// </summary>
		Picture                 = 0x00,
		/// <summary>
		/// SliceStart and SliceEnd bound a range: any byte from 0x01 to 0xAF starts a slice and
		/// gives its vertical position, so test slices by range rather than by equality with these
		/// two members.
		/// </summary>
		SliceStart              = 0x01,
		SliceEnd                = 0xAF,
		ReservedB0              = 0xB0,
		ReservedB1              = 0xB1,
		UserData                = 0xB2,
		SequenceHeader          = 0xB3,
		SequenceError           = 0xB4,
		/// <summary>
		/// An extension start code is followed by a four-bit ExtensionStartCode identifier that
		/// selects the extension type.
		/// </summary>
		Extension               = 0xB5,
		ReservedB6              = 0xB6,
		SequenceEnd             = 0xB7,
		GroupOfPictures         = 0xB8,
		/// <summary>
		/// From 0xB9 upward the values are MPEG-2 systems codes: program stream pack and system
		/// headers, then PES stream IDs.
		/// </summary>
		ProgramEnd              = 0xB9,
		PackHeader              = 0xBA,
		SystemHeader            = 0xBB,
		ProgramStreamMap        = 0xBC,
		PrivateStream1          = 0xBD,
		PaddingStream           = 0xBE,
		PrivateStream2          = 0xBF,
		/// <summary>
		/// 0xC0 to 0xDF are the 32 audio stream IDs and the low five bits give the stream number,
		/// e.g. 0xC3 is audio stream 3.
		/// </summary>
		AudioStream00           = 0xC0,
		AudioStream01           = 0xC1,
		AudioStream02           = 0xC2,
		AudioStream03           = 0xC3,
		AudioStream04           = 0xC4,
		AudioStream05           = 0xC5,
		AudioStream06           = 0xC6,
		AudioStream07           = 0xC7,
		AudioStream08           = 0xC8,
		AudioStream09           = 0xC9,
		AudioStream10           = 0xCA,
		AudioStream11           = 0xCB,
		AudioStream12           = 0xCC,
		AudioStream13           = 0xCD,
		AudioStream14           = 0xCE,
		AudioStream15           = 0xCF,
		AudioStream16           = 0xD0,
		AudioStream17           = 0xD1,
		AudioStream18           = 0xD2,
		AudioStream19           = 0xD3,
		AudioStream20           = 0xD4,
		AudioStream21           = 0xD5,
		AudioStream22           = 0xD6,
		AudioStream23           = 0xD7,
		AudioStream24           = 0xD8,
		AudioStream25           = 0xD9,
		AudioStream26           = 0xDA,
		AudioStream27           = 0xDB,
		AudioStream28           = 0xDC,
		AudioStream29           = 0xDD,
		AudioStream30           = 0xDE,
		AudioStream31           = 0xDF,
		/// <summary>
		/// 0xE0 to 0xEF are the 16 video stream IDs and the low four bits give the stream number,
		/// e.g. 0xEA is video stream 10.
		/// </summary>
		VideoStream00           = 0xE0,
		VideoStream01           = 0xE1,
		VideoStream02           = 0xE2,
		VideoStream03           = 0xE3,
		VideoStream04           = 0xE4,
		VideoStream05           = 0xE5,
		VideoStream06           = 0xE6,
		VideoStream07           = 0xE7,
		VideoStream08           = 0xE8,
		VideoStream09           = 0xE9,
		VideoStream10           = 0xEA,
		VideoStream11           = 0xEB,
		VideoStream12           = 0xEC,
		VideoStream13           = 0xED,
		VideoStream14           = 0xEE,
		VideoStream15           = 0xEF,
		EcmStream               = 0xF0,
		EmmStream               = 0xF1,
		DsmccStream             = 0xF2,
		MhegStream              = 0xF3,
		H222_1TypeA             = 0xF4,
		H222_1TypeB             = 0xF5,
		H222_1TypeC             = 0xF6,
		H222_1TypeD             = 0xF7,
		H222_1TypeE             = 0xF8,
		AncillaryStream         = 0xF9,
		Mpeg4SlPacketizedStream = 0xFA,
		Mpeg4FlexMuxStream      = 0xFB,
		MetadataStream          = 0xFC,
		ExtendedStreamId        = 0xFD,
		ReservedDataStream      = 0xFE,
		ProgramStreamDirectory  = 0xFF,
	}

	/// <summary>
	/// MPEG-2 extension start codes
	/// </summary>
	public enum ExtensionStartCode : byte
	{
		/// <summary>
		/// These values occupy the high four bits of the first byte after an extension start code,
		/// so shift that byte right by four before casting, e.g. 0x14 becomes 0x01,
		/// SequenceExtension.
		/// </summary>
		Reserved00                     = 0x00,
		SequenceExtension              = 0x01,
		SequenceDisplayExtension       = 0x02,
		QuantMatrixExtension           = 0x03,
		CopyrightExtension             = 0x04,
		SequenceScalableExtension      = 0x05,
		Reserved06                     = 0x06,
		PictureDisplayExtension        = 0x07,
		PictureCodingExtension         = 0x08,
		PictureSpatialScalableExtension    = 0x09,
		PictureTemporalScalableExtension   = 0x0A,
		CameraParametersExtension      = 0x0B,
		ItuTExtension                  = 0x0C,
		Reserved0D                     = 0x0D,
		Reserved0E                     = 0x0E,
		/// <summary>
		/// The sixteen members cover the whole four-bit range, so any shifted value casts to a
		/// named member.
		/// </summary>
		Reserved0F                     = 0x0F,
	}
}
