namespace VAST.Common
{
	/////////////////////////////////////////////////////////////////////////////////

	internal enum Platform
	{
		/// <summary>
		/// Internal to this assembly.
		/// </summary>
		Unspecified, Windows, Android, Ios, Linux
	}

	/////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// General media framework identifier.
	/// </summary>
	/// <remarks>
	/// This is reserved for future use and currently unused.
	/// </remarks>
	public enum MediaFramework
	{
		Unknown = -1,
		Builtin = 0,
		MediaFoundation = 1,
		DirectShow = 2,
		WASAPI = 3,
		ASIO = 4,
		NDI = 5,
	}

	/////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// VAST.Media supported video pixel (color) formats.
	/// </summary>
	/// <remarks>
	/// In the context of YUV(A) the first letter denotes the luminance plane with
	/// the following (one or two) letters denoting the chrominance planes.
	/// </remarks>
	public enum PixelFormat
	{
		/// <summary>No/unknown color format.</summary>
		None,
		/// <summary>Traditional raw yuv420p format (Y, Cb and Cr planes; all 8 Bit).</summary>
		IYUV,
		/// <summary>4:2:2 UYVY format (32 bit / 24 bit?).</summary>
		YUY2,
		/// <summary>Packed RGB 8:8:8, 24 BPP, RGBRGB...</summary>
		RGB24,
		/// <summary>Packed RGB 8:8:8, 24 BPP, BGRBGR...</summary>
		BGR24,
		/// <summary>
		/// Planar YUV 4:2:2 format, 16bpp, (1 Cr & Cb sample per 2x1 Y samples).
		/// </summary>
		YUV422P,
		/// <summary>
		/// Planar YUV 4:4:4 format, 24bpp, (1 Cr & Cb sample per 1x1 Y samples).
		/// </summary>
		YUV444P,
		/// <summary>
		/// Planar YUV 4:1:0 format, 9bpp, (1 Cr & Cb sample per 4x4 Y samples).
		/// </summary>
		YUV410P,
		/// <summary>
		/// Planar YUV 4:1:1 format, 12bpp, (1 Cr & Cb sample per 4x1 Y samples).
		/// </summary>
		YUV411P,
		/// <summary>8 bit grayscale.</summary>
		GRAY8,
		/// <summary>1 bit grayscale, black is 0.</summary>
		MONOWHITE,
		/// <summary>1 bit grayscale, white is 0.</summary>
		MONOBLACK,
		/// <summary>8 bit with RGB32 palette.</summary>
		PAL8,
		/// <summary>
		/// Planar YUV 4:2:0 format, 12bpp, full scale (JPEG), deprecated in favor of YUV420P and setting color_range.
		/// </summary>
		YUVJ420P,
		/// <summary>
		/// Planar YUV 4:2:2 format, 16bpp, full scale (JPEG), deprecated in favor of YUV422P and setting color_range.
		/// </summary>
		YUVJ422P,
		/// <summary>
        /// Planar YUV 4:4:4 format, 24bpp, full scale (JPEG), deprecated in favor of YUV444P and setting color_range.
		/// </summary>
		YUVJ444P,
		/// <summary>
		/// XVideo Motion Acceleration via common packet passing.
		/// </summary>
		XVMC_MPEG2_MC,
		/// <summary>
		/// Members have implicit sequential values, so inserting one in the middle shifts every
		/// later value.
		/// </summary>
		XVMC_MPEG2_IDCT,
		/// <summary>
		/// UYVY format (Digital Component Video 720) 4:2:2 subsampling single plane with native endianess.
		/// </summary>
		UYVY,
		UYYVYY411,
		BGR8,
		/// <summary>
		///Packed RGB 1:2:1 bitstream, 4bpp, (msb)1B 2G 1R(lsb), a byte contains two pixels, the first pixel in the byte is the one composed by
		///the 4 msb bits.
		/// </summary>
		BGR4,
		/// <summary>
		/// Packed RGB 1:2:1, 8bpp, (msb)1B 2G 1R(lsb).
		/// </summary>
		BGR4_BYTE,
		RGB8,
		/// <summary>
		///Packed RGB 1:2:1 bitstream, 4bpp, (msb)1R 2G 1B(lsb), a byte contains two pixels, the first pixel in the byte is the one composed by
		///the 4 msb bits.
		/// </summary>
		RGB4,
		/// <summary>
		/// Packed RGB 1:2:1, 8bpp, (msb)1R 2G 1B(lsb).
		/// </summary>
		RGB4_BYTE,
		/// <summary>
		/// Planar YUV 4:2:0 format, 12bpp, 1 plane for Y and 1 plane for the UV components, which are interleaved (first byte U and the following byte V).
		/// </summary>
		NV12,
		/// <summary>
		/// As NV12 but U, V bytes are swapped.
		/// </summary>
		NV21,

		/// <summary>
		/// Packed ARGB 8:8:8:8, 32bpp, ARGBARGB...
		/// </summary>
		ARGB,
		/// <summary>
		/// Packed RGBA 8:8:8:8, 32bpp, RGBARGBA...
		/// </summary>
		RGBA,
		/// <summary>
		/// Packed ABGR 8:8:8:8, 32bpp, ABGRABGR...
		/// </summary>
		ABGR,
		/// <summary>
		/// Packed BGRA 8:8:8:8, 32bpp, BGRABGRA...
		/// </summary>
		BGRA,

		GRAY16BE,
		GRAY16LE,
		YUV440P,
		YUVJ440P,
		/// <summary>
		/// Planar YUV 4:2:0 format, 20bpp, (1 Cr & Cb sample per 2x2 Y and A samples). */
		/// </summary>
		YUVA420P,

		/// <summary>
		/// H.264 HW decoding with VDPAU, data is "wrapped", i.e. packet data is in data [3] as an uint8_t pointer and apparently also in
		/// data [0] as a VdpBitstreamPacket struct.
		/// </summary>
		VDPAU_H264,
		VDPAU_MPEG1,
		VDPAU_MPEG2,
		VDPAU_WMV3,
		VDPAU_VC1,
		RGB48BE,
		RGB48LE,

		RGB565BE,
		RGB565LE,
		RGB555BE,
		RGB555LE,

		BGR565BE,
		BGR565,
		BGR555BE,
		BGR555,

		VAAPI_MOCO,
		VAAPI_IDCT,
		VAAPI_VLD,

		YUV420P16LE,
		YUV420P16BE,
		YUV422P16LE,
		YUV422P16BE,
		YUV444P16LE,
		YUV444P16BE,
		VDPAU_MPEG4,
		DXVA2_VLD,

		RGB444LE,
		RGB444BE,
		BGR444LE,
		BGR444BE,
		GRAY8A,
		BGR48BE,
		BGR48LE,

		/*
		 * The following 12 formats have the disadvantage of needing 1 format for each bit depth.
		 * Notice that each 9/10 bits sample is stored in 16 bits with extra padding. If you wish
		 * to support a new format, then really consider supporting the high bit depth planar formats
		 * beginning with YUV420P16 and avoid these completely.
		 */
		YUV420P9BE,
		YUV420P9LE,
		YUV420P10BE,
		YUV420P10LE,
		YUV422P10BE,
		YUV422P10LE,
		YUV444P9BE,
		YUV444P9LE,
		YUV444P10BE,
		YUV444P10LE,
		YUV422P9BE,
		YUV422P9LE,
		VDA_VLD,
		RGBA64BE,
		RGBA64LE,
		BGRA64BE,
		BGRA64LE,

		/** GBRP is planar GBR 4:4:4 24bpp */
		GBRP,
		GBRP9BE,
		GBRP9LE,
		GBRP10BE,
		GBRP10LE,
		GBRP16BE,
		GBRP16LE,

		/// <summary>
		/// The extra formats start at 1000, apart from the sequential block above, so that block
		/// can grow without colliding.
		/// </summary>
		AYUV = 1000,
		YV12,
		YVYU,
		YVU9,
		Y210,
		Y216,
		Y410,
		Y416,
		P010,
		P016,
		P210,
		P216
	}

	/////////////////////////////////////////////////////////////////////////////////

	public enum ContentType
	{
		/// <summary>
		/// Broad kind of the data in a stream.
		/// </summary>
		Unknown,
		Audio,
		Video,
		Text,
		Binary
	}

	/////////////////////////////////////////////////////////////////////////////////

	public enum Endianness
	{
		LittleEndian,
		BigEndian
	}

	/////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// The encoding rule of audio or video sample data.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Sadly we cannot use the "avcodec_" style enumeration with underscores to be a valid FourCC here. This would
	/// require us to re-define the codec identifiers, however this is used per book for platform-independent code
	/// and cannot reference any external libraries due to compile errors (no linker stage). Besides, that's stupid
	/// code style.
	/// </para>
	/// <para>We may be able to resolve this issue by using some codec repository.</para>
	/// </remarks>
	public enum Codec
	{
		/// <summary>
		/// Values are implicit and sequential; new codecs go at the end so stored values keep their
		/// meaning.
		/// </summary>
		Unknown,
		Uncompressed,
		/// <summary>MPEG-1</summary>
		MPEG1,
		/// <summary>MPEG-2</summary>
		MPEG2,
		/// <summary>MPEG-4</summary>
		MPEG4,
		/// <summary>H.261</summary>
		H261,
		/// <summary>H.263</summary>
		H263,
		/// <summary>H.264 / MPEG-4 AVC</summary>
		H264,
		/// <summary>H.265 / MPEG-4 HEVC</summary>
		H265,
		/// <summary>VC-1</summary>
		VC1,
		/// <summary>Motion JPEG</summary>
		MJPEG,
		/// <summary>VP8 (WebM)</summary>
		VP8,
		/// <summary>VP9 (WebM)</summary>
		VP9,
		/// <summary>uncoded PCM</summary>
		PCM,
		/// <summary>MPEG-4 Part 3, aka AAC-LC/ADTS</summary>
		AAC,
		/// <summary>MPEG-4 Part 3 LATM (signaled in some streams of UDP-TS)</summary>
		AAC_LATM,
		/// <summary>MPEG-1 Audio Layer 1</summary>
		MP1,
		/// <summary>MPEG-1 Audio Layer 2</summary>
		MP2,
		/// <summary>MPEG-1 Audio Layer 3</summary>
		MP3,
		/// <summary>Audio Codec 3 also known as Dolby Digital</summary>
		AC3,
		/// <summary>Also known as Dolby Digital Plus</summary>
		EAC3,
		/// <summary>WAVE_FORMAT_DTS "dtsc"</summary>
		DTS,
		/// <summary>Narrow-band Adaptive Multi-Rate (AMR-NB)</summary>
		AMR_NB,
		/// <summary>Wide-band Adaptive Multi-Rate (AMR-WB)</summary>
		AMR_WB,
		/// <summary>Qualcomm code excited linear prediction (QCELP)</summary>
		QCELP,
		/// <summary>G.711/A-law</summary>
		G711A,
		/// <summary>G.711/μ-law</summary>
		G711U,
		/// <summary>G.722</summary>
		G722,
		/// <summary>G.723.1</summary>
		G723_1,
		/// <summary>G.726</summary>
		G726,
		/// <summary>G.729</summary>
		G729,
		/// <summary>ETSI GSM-AMR specification 06.71 and following detailed specs</summary>
		GSM,
		/// <summary>Microsoft variant of GSM 6.10 bit-exact</summary>
		GSM_MS,
		Opus,
		Text,
		WebVTT,
		TS,
		/// <summary>MPEG-2 based timecode / timestamps as decribed in ISO 13818-1</summary>
		Timecode
	}

	/////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// Used audio sample data type and (local) memory layout.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Values other than Unknown describe regular PCM formats. The optional Planar prefix indicates that the PCM
	/// data is represented in multiple planes per channel. The bit depth of each sample follows.
	/// </para>
	/// <para>
	/// If the prefix is set (e,g, S16P), PCM data shall be stored in separate planes such that in dual-channel mode
	/// all left channel samples are followed by all right channel samples.
	/// </para>
	/// <para>
	/// When a single plane is used (e.g. S16), PCM data will be interleaved inside this plane by sequentially storing
	/// each sample and its channel repeatedly in a structure with "channel count" members of type
	/// <see cref="VAST.Media.Audio.PcmSample"/>. In two channel configuration (a.k.a. Stereo) each structure would
	/// hence provide one right and one left PCM sample.
	/// </para>
	/// </remarks>
	/// <see cref="VAST.Media.AudioMediaFormat.SampleFormat"/>
	public enum SampleFormat
	{
		/// <summary>Format undetermined/invalid.</summary>
		Unknown,
		/// <summary>8 bit unsigned integer.</summary>
		U8,
		/// <summary>16 bit signed integer.</summary>
		S16,
		/// <summary>24 bit signed integer.</summary>
		S24,
		/// <summary>32 bit signed integer.</summary>
		S32,
		/// <summary>32 bit floating point.</summary>
		FLT,
		/// <summary>64 bit floating point.</summary>
		DBL,
		/// <summary>8 bit unsigned integer, planar layout.</summary>
		U8P,
		/// <summary>16 bit signed integer, planar layout.</summary>
		S16P,
		/// <summary>32 bit signed integer, planar layout.</summary>
		S32P,
		/// <summary>32 bit floating point, planar layout.</summary>
		FLTP,
		/// <summary>64 bit floating point, planar layout.</summary>
		DBLP
	}

	/// <summary>
	/// Denotes the content streaming mode.
	/// </summary>
	public enum StreamingMode
	{
		/// <summary>Undefined, or state is currently unknown.</summary>
		Undetermined = -1,
		/// <summary>Live streaming.</summary>
		Live = 0,
		/// <summary>Vaststreaming, which allows pausing on live content (not yet implemented).</summary>
		LivePause = 1,
		/// <summary>Video on demand streaming.</summary>
		Vod = 2,
		/// <summary>Previously recorded live stream.</summary>
		Event = 3,
		/// <summary>Single file transfer.</summary>
		File = 4
	}

	/////////////////////////////////////////////////////////////////////////////////

	public enum KeyframeAlignment
	{
		/// <summary>
		/// Whether a cut is placed before or after a keyframe.
		/// </summary>
		Before,
		After
	}

	/////////////////////////////////////////////////////////////////////////////////

	public enum EncryptionType
	{
		/// <summary>
		/// -1 means not set, as distinct from None, which is 0.
		/// </summary>
		Unspecified = -1,
		None = 0,
		Hls,
		HlsVastreaming,
		HlsIFrames
	}

	/////////////////////////////////////////////////////////////////////////////////

	public enum SpecialFolder
	{
		UserSpecificApplicationData,
		CommonApplicationData,
		LicenseStorage,
		Documents
	}

	/////////////////////////////////////////////////////////////////////////////////

	public enum DeinterlacingMethod
	{
		/// <summary>
		/// Disable is 0.
		/// </summary>
		Disable, Auto,
		VastBob, VastHalfSize
	}
}
