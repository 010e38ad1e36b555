/*
 * Translates video format identifiers between Media Foundation subtype GUIDs, short text names and
 * the program's own Common.Codec plus Common.PixelFormat pair. Many of the static GUID fields are
 * built during type initialization from a four-character code by FourCC. The GUID decoder compares
 * its input against those fields in a chain of equality tests. The text decoder matches fixed
 * names and otherwise parses the text as a GUID and hands it to the GUID decoder. The two encoders
 * run the other way, choosing one GUID or one name per codec or pixel format, and every value they
 * produce decodes back to the same codec and pixel format. All four methods keep no state and
 * report anything they do not recognise by returning false.
 */
using System;
using System.Text;

namespace VAST.MediaFoundation
{
	/// <summary>
	/// Has only readonly fields and static methods, so it can be called from any thread once its
	/// static initializers have run; if any initializer throws, the type cannot be used at all.
	/// </summary>
	public static class VideoSubtypes
	{
		/// <summary>
		/// IMFVideoMediaType -> MF_MT_SUBTYPE
		/// </summary>
		public static readonly Guid MFVideoFormat_H264 = new Guid("34363248-0000-0010-8000-00AA00389B71");
		/// <summary>
		/// Unlike its neighbours, this GUID does not follow the shared suffix pattern. It decodes
		/// to H264 just like MFVideoFormat_H264, but CodecToSubtype only ever emits
		/// MFVideoFormat_H264.
		/// </summary>
		public static readonly Guid MFVideoFormat_H264_ES = new Guid("3F40F4F0-5622-4FF8-B6D8-A17A584BEE5E");
		public static readonly Guid MFVideoFormat_MP4V = new Guid("5634504D-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_MPEG2 = new Guid("e06d8026-db46-11cf-b4d1-00805f6cbbea");
		public static readonly Guid MFVideoFormat_WVC1 = new Guid("31435657-0000-0010-8000-00AA00389B71");
		/// <summary>
		/// From here on, FourCC supplies the first eight hex digits and the remaining groups are
		/// the shared suffix. Initializers run in textual order, but FourCC is a method, so no
		/// field depends on another field being set first.
		/// </summary>
		public static readonly Guid MFVideoFormat_MJPG = new Guid(FourCC("MJPG") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_HEVC = new Guid(FourCC("HEVC") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_HEVC_ES = new Guid(FourCC("HEVS") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_MP43 = new Guid(FourCC("MP43") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_MP4S = new Guid(FourCC("MP4S") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_M4S2 = new Guid(FourCC("M4S2") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_WMV1 = new Guid(FourCC("WMV1") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_WMV2 = new Guid(FourCC("WMV2") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_WMV3 = new Guid(FourCC("WMV3") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_MSS1 = new Guid(FourCC("MSS1") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_MSS2 = new Guid(FourCC("MSS2") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_MPG1 = new Guid(FourCC("MPG1") + "-0000-0010-8000-00AA00389B71");
		/// <summary>
		/// The codes are case-sensitive because FourCC uses their raw ASCII bytes, so "dvsd" and
		/// "DVSD" would give different GUIDs. None of the dv* fields is recognised by either
		/// decoder.
		/// </summary>
		public static readonly Guid MFVideoFormat_DVSL = new Guid(FourCC("dvsl") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_DVSD = new Guid(FourCC("dvsd") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_DVHD = new Guid(FourCC("dvhd") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_DV25 = new Guid(FourCC("dv25") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_DV50 = new Guid(FourCC("dv50") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_DVH1 = new Guid(FourCC("dvh1") + "-0000-0010-8000-00AA00389B71");
		/// <summary>
		/// The trailing space is required. Its byte 0x20 becomes the leading hex pair, giving
		/// "20637664". With only three characters, FourCC would read past the end of its array and
		/// the whole class would fail to initialize.
		/// </summary>
		public static readonly Guid MFVideoFormat_DVC = new Guid(FourCC("dvc ") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_420O = new Guid(FourCC("420O") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_H263 = new Guid(FourCC("H263") + "-0000-0010-8000-00AA00389B71");
		/// <summary>
		/// The RGB family is written with a literal first group rather than FourCC. The decoders
		/// map these names to BGR-ordered pixel formats, for example RGB24 to BGR24 and RGB32 to
		/// BGRA.
		/// </summary>
		public static readonly Guid MFVideoFormat_RGB24 = new Guid("00000014-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_ARGB32 = new Guid("00000015-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_RGB32 = new Guid("00000016-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_RGB565 = new Guid("00000017-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_RGB555 = new Guid("00000018-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_RGB8 = new Guid("00000029-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_AI44 = new Guid(FourCC("AI44") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_AYUV = new Guid(FourCC("AYUV") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_YUY2 = new Guid(FourCC("YUY2") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_YVYU = new Guid(FourCC("YVYU") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_YVU9 = new Guid(FourCC("YVU9") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_UYVY = new Guid(FourCC("UYVY") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_NV11 = new Guid(FourCC("NV11") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_NV12 = new Guid(FourCC("NV12") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_YV12 = new Guid(FourCC("YV12") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_I420 = new Guid(FourCC("I420") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_IYUV = new Guid(FourCC("IYUV") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y210 = new Guid(FourCC("Y210") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y216 = new Guid(FourCC("Y216") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y410 = new Guid(FourCC("Y410") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y416 = new Guid(FourCC("Y416") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y41P = new Guid(FourCC("Y41P") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y41T = new Guid(FourCC("Y41T") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_Y42T = new Guid(FourCC("Y42T") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_P210 = new Guid(FourCC("P210") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_P216 = new Guid(FourCC("P216") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_P010 = new Guid(FourCC("P010") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_P016 = new Guid(FourCC("P016") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_v210 = new Guid(FourCC("v210") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_v216 = new Guid(FourCC("v216") + "-0000-0010-8000-00AA00389B71");
		public static readonly Guid MFVideoFormat_v410 = new Guid(FourCC("v410") + "-0000-0010-8000-00AA00389B71");

		/// <summary>
		/// This GUID uses the same suffix as the Media Foundation subtypes above, but it is this
		/// program's own value. It decodes to PixelFormat.RGBA and is what CodecToSubtype emits for
		/// RGBA.
		/// </summary>
		public static readonly Guid VastVideoFormat_RGBA = new Guid("41424752-0000-0010-8000-00AA00389B71");

		/// <summary>
		/// Tests the subtype against the known fields in order; the first match sets the outputs
		/// and returns true. Compressed codecs leave pixelFormat at None, and uncompressed ones
		/// always set a specific pixel format.
		/// </summary>
		public static bool SubtypeToCodec(Guid subtype, out Common.Codec codec, out Common.PixelFormat pixelFormat)
		{
			// Outputs are set before any test, so on a false return the caller still sees Unknown
			// and None rather than partial values.
			codec = Common.Codec.Unknown;
			pixelFormat = Common.PixelFormat.None;

			if (subtype == MFVideoFormat_H264 || subtype == MFVideoFormat_H264_ES)
			{
				codec = Common.Codec.H264;
			}
			else if (subtype == MFVideoFormat_MP4V || subtype == MFVideoFormat_MP43 || subtype == MFVideoFormat_MP4S || subtype == MFVideoFormat_M4S2)
			{
				// Four different subtypes collapse into MPEG4, so which one the input carried is
				// lost; encoding MPEG4 again gives MP4V.
				codec = Common.Codec.MPEG4;
			}
			else if (subtype == MFVideoFormat_MPEG2)
			{
				codec = Common.Codec.MPEG2;
			}
			else if (subtype == MFVideoFormat_WVC1)
			{
				codec = Common.Codec.VC1;
			}
			else if (subtype == MFVideoFormat_MJPG)
			{
				codec = Common.Codec.MJPEG;
			}
			else if (subtype == MFVideoFormat_HEVC || subtype == MFVideoFormat_HEVC_ES)
			{
				codec = Common.Codec.H265;
			}
			else if (subtype == MFVideoFormat_MPG1)
			{
				codec = Common.Codec.MPEG1;
			}
			else if (subtype == MFVideoFormat_H263)
			{
				codec = Common.Codec.H263;
			}
			else if (subtype == MFVideoFormat_RGB24)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.BGR24;
			}
			else if (subtype == MFVideoFormat_RGB32 || subtype == MFVideoFormat_ARGB32)
			{
				// RGB32 and ARGB32 both become BGRA, so the two cannot be told apart after
				// decoding; the encoder turns BGRA back into RGB32.
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.BGRA;
			}
			else if (subtype == MFVideoFormat_RGB565)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.BGR565;
			}
			else if (subtype == MFVideoFormat_RGB555)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.BGR555;
			}
			else if (subtype == MFVideoFormat_RGB8)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.BGR8;
			}
			else if (subtype == MFVideoFormat_AYUV)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.AYUV;
			}
			else if (subtype == MFVideoFormat_YUY2)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.YUY2;
			}
			else if (subtype == MFVideoFormat_YVYU)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.YVYU;
			}
			else if (subtype == MFVideoFormat_YVU9)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.YVU9;
			}
			else if (subtype == MFVideoFormat_UYVY || subtype == MFVideoFormat_Y42T)
			{
				// Y42T is treated as the same layout as UYVY; encoding UYVY yields the UYVY GUID.
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.UYVY;
			}
			else if (subtype == MFVideoFormat_NV12)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.NV12;
			}
			else if (subtype == MFVideoFormat_YV12)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.YV12;
			}
			else if (subtype == MFVideoFormat_I420 || subtype == MFVideoFormat_IYUV)
			{
				// I420 and IYUV both decode to IYUV, and the encoder picks the IYUV GUID.
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.IYUV;
			}
			else if (subtype == MFVideoFormat_Y210)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.Y210;
			}
			else if (subtype == MFVideoFormat_Y216)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.Y216;
			}
			else if (subtype == MFVideoFormat_Y410)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.Y410;
			}
			else if (subtype == MFVideoFormat_Y416)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.Y416;
			}
			else if (subtype == MFVideoFormat_Y41P || subtype == MFVideoFormat_Y41T)
			{
				// Y41P and Y41T both decode to YUV411P; the encoder emits Y41P.
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.YUV411P;
			}
			else if (subtype == MFVideoFormat_P210)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.P210;
			}
			else if (subtype == MFVideoFormat_P216)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.P216;
			}
			else if (subtype == MFVideoFormat_P010)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.P010;
			}
			else if (subtype == MFVideoFormat_P016)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.P016;
			}
			else if (subtype == VastVideoFormat_RGBA)
			{
				codec = Common.Codec.Uncompressed;
				pixelFormat = Common.PixelFormat.RGBA;
			}
			else
			{
				// Reached for Guid.Empty and for fields defined above that no branch tests, such
				// as WMV1–WMV3, MSS1/MSS2, the dv* family, AI44, NV11, 420O and v210/v216/v410.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Text form of the decoder. The switch compares strings case-sensitively, so "h264" is not
		/// matched by name. It then falls through to the GUID parse and fails.
		/// </summary>
		public static bool SubtypeToCodec(string subtype, out Common.Codec codec, out Common.PixelFormat pixelFormat)
		{
			codec = Common.Codec.Unknown;
			pixelFormat = Common.PixelFormat.None;

			// A null subtype matches no case and goes to default, where constructing a Guid from
			// null throws and the catch turns that into false.
			switch (subtype)
			{
				// The accepted names are not limited to FourCC codes: readable aliases such as
				// "MPEG1", "MPEG4", "H265" and "VC1" are accepted alongside them.
				case "MPEG1":
				case "MPG1":
					codec = Common.Codec.MPEG1;
					break;

				case "MPEG2":
					codec = Common.Codec.MPEG2;
					break;

				case "MPEG4":
				case "MP4V":
					codec = Common.Codec.MPEG4;
					break;

				case "H263":
					codec = Common.Codec.H263;
					break;

				case "H264":
					codec = Common.Codec.H264;
					break;

				case "HEVC":
				case "H265":
					codec = Common.Codec.H265;
					break;

				case "WVC1":
				case "VC1":
					codec = Common.Codec.VC1;
					break;

				case "MJPG":
					codec = Common.Codec.MJPEG;
					break;

				case "RGB24":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.BGR24;
					break;

				case "RGB32":
				case "ARGB32":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.BGRA;
					break;

				case "RGB565":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.BGR565;
					break;

				case "RGB555":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.BGR555;
					break;

				case "RGB8":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.BGR8;
					break;

				case "AYUV":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.AYUV;
					break;

				case "YUY2":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.YUY2;
					break;

				case "YVYU":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.YVYU;
					break;

				case "YVU9":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.YVU9;
					break;

				case "UYVY":
				case "Y42T":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.UYVY;
					break;

				case "NV12":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.NV12;
					break;

				case "YV12":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.YV12;
					break;

				case "IYUV":
				case "I420":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.IYUV;
					break;

				case "Y210":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.Y210;
					break;

				case "Y216":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.Y216;
					break;

				case "Y410":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.Y410;
					break;

				case "Y416":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.Y416;
					break;

				case "Y41T":
				case "Y41P":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.YUV411P;
					break;

				case "P210":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.P210;
					break;

				case "P216":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.P216;
					break;

				case "P010":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.P010;
					break;

				case "P016":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.P016;
					break;

				// Both spellings are accepted; the string encoder writes "VAST_RGBA", so that
				// spelling round-trips.
				case "RGBA":
				case "VAST_RGBA":
					codec = Common.Codec.Uncompressed;
					pixelFormat = Common.PixelFormat.RGBA;
					break;

				default:
					// Any text that is not one of the names is tried as a GUID string, so callers
					// may pass a subtype in any format the Guid(string) constructor accepts.
					try
					{
						Guid guid = new Guid(subtype);
						// Delegating reuses the GUID mapping, so a subtype given as a GUID string
						// decodes exactly as it would from the field itself; its outputs replace
						// the defaults set above.
						return SubtypeToCodec(guid, out codec, out pixelFormat);
					}
					catch
					{
						// Catches every exception from parsing, including the format error for
						// arbitrary text such as "dvsd", and reports it as an unrecognised
						// subtype.
						return false;
					}
			}

			return true;
		}

		/// <summary>
		/// Encodes a codec as one GUID. pixelFormat is only consulted for Codec.Uncompressed; for
		/// compressed codecs it is ignored, so H264 with any pixel format gives MFVideoFormat_H264.
		/// </summary>
		public static bool CodecToSubtype(Common.Codec codec, Common.PixelFormat pixelFormat, out Guid subtype)
		{
			// Stays Guid.Empty whenever the method returns false.
			subtype = Guid.Empty;

			switch (codec)
			{
				case Common.Codec.MPEG1:
					subtype = MFVideoFormat_MPG1;
					break;

				case Common.Codec.MPEG2:
					subtype = MFVideoFormat_MPEG2;
					break;

				case Common.Codec.MPEG4:
					// Among the four MPEG4 subtypes the decoder accepts, MP4V is the one produced.
					subtype = MFVideoFormat_MP4V;
					break;

				case Common.Codec.H263:
					subtype = MFVideoFormat_H263;
					break;

				case Common.Codec.H264:
					// H264 always maps to the plain H264 field, never to MFVideoFormat_H264_ES.
					subtype = MFVideoFormat_H264;
					break;

				case Common.Codec.H265:
					subtype = MFVideoFormat_HEVC;
					break;

				case Common.Codec.MJPEG:
					subtype = MFVideoFormat_MJPG;
					break;

				case Common.Codec.VC1:
					subtype = MFVideoFormat_WVC1;
					break;

				case Common.Codec.Uncompressed:
					{
						switch (pixelFormat)
						{
							case Common.PixelFormat.BGR24:
								subtype = MFVideoFormat_RGB24;
								break;

							case Common.PixelFormat.BGRA:
								// BGRA encodes as RGB32, not ARGB32, even though both decode to
								// BGRA.
								subtype = MFVideoFormat_RGB32;
								break;

							case Common.PixelFormat.BGR565:
								subtype = MFVideoFormat_RGB565;
								break;

							case Common.PixelFormat.BGR555:
								subtype = MFVideoFormat_RGB555;
								break;

							case Common.PixelFormat.BGR8:
								subtype = MFVideoFormat_RGB8;
								break;

							case Common.PixelFormat.AYUV:
								subtype = MFVideoFormat_AYUV;
								break;

							case Common.PixelFormat.YUY2:
								subtype = MFVideoFormat_YUY2;
								break;

							case Common.PixelFormat.YVYU:
								subtype = MFVideoFormat_YVYU;
								break;

							case Common.PixelFormat.YVU9:
								subtype = MFVideoFormat_YVU9;
								break;

							case Common.PixelFormat.UYVY:
								subtype = MFVideoFormat_UYVY;
								break;

							case Common.PixelFormat.NV12:
								subtype = MFVideoFormat_NV12;
								break;

							case Common.PixelFormat.YV12:
								subtype = MFVideoFormat_YV12;
								break;

							case Common.PixelFormat.IYUV:
								// IYUV is emitted rather than I420.
								subtype = MFVideoFormat_IYUV;
								break;

							case Common.PixelFormat.Y210:
								subtype = MFVideoFormat_Y210;
								break;

							case Common.PixelFormat.Y216:
								subtype = MFVideoFormat_Y216;
								break;

							case Common.PixelFormat.Y410:
								subtype = MFVideoFormat_Y410;
								break;

							case Common.PixelFormat.Y416:
								subtype = MFVideoFormat_Y416;
								break;

							case Common.PixelFormat.YUV411P:
								// YUV411P is emitted as Y41P, never Y41T.
								subtype = MFVideoFormat_Y41P;
								break;

							case Common.PixelFormat.P210:
								subtype = MFVideoFormat_P210;
								break;

							case Common.PixelFormat.P216:
								subtype = MFVideoFormat_P216;
								break;

							case Common.PixelFormat.P010:
								subtype = MFVideoFormat_P010;
								break;

							case Common.PixelFormat.P016:
								subtype = MFVideoFormat_P016;
								break;

							case Common.PixelFormat.RGBA:
								subtype = VastVideoFormat_RGBA;
								break;

							default:
								// An uncompressed codec with a pixel format not listed here,
								// including None, fails and leaves subtype as Guid.Empty.
								return false;
						}
					}
					break;

				default:
					// Covers Codec.Unknown and any codec value this table does not list.
					return false;
			};

			return true;
		}

		/// <summary>
		/// Text form of the encoder. Every name it produces is a case in the string decoder, so
		/// decoding the output gives back the same codec and pixel format.
		/// </summary>
		public static bool CodecToSubtype(Common.Codec codec, Common.PixelFormat pixelFormat, out string subtype)
		{
			// Stays null whenever the method returns false, so callers must check the return value
			// before using the string.
			subtype = null;

			switch (codec)
			{
				case Common.Codec.MPEG1:
					// The readable name "MPEG1" is produced here, not the FourCC "MPG1"; the
					// decoder accepts both.
					subtype = "MPEG1";
					break;

				case Common.Codec.MPEG2:
					subtype = "MPEG2";
					break;

				case Common.Codec.MPEG4:
					subtype = "MPEG4";
					break;

				case Common.Codec.H263:
					subtype = "H263";
					break;

				case Common.Codec.H264:
					subtype = "H264";
					break;

				case Common.Codec.H265:
					// H265 is written as "HEVC", which the string decoder accepts just like
					// "H265".
					subtype = "HEVC";
					break;

				case Common.Codec.MJPEG:
					subtype = "MJPG";
					break;

				case Common.Codec.VC1:
					subtype = "WVC1";
					break;

				case Common.Codec.Uncompressed:
					{
						switch (pixelFormat)
						{
							case Common.PixelFormat.BGR24:
								subtype = "RGB24";
								break;

							case Common.PixelFormat.BGRA:
								subtype = "RGB32";
								break;

							case Common.PixelFormat.BGR565:
								subtype = "RGB565";
								break;

							case Common.PixelFormat.BGR555:
								subtype = "RGB555";
								break;

							case Common.PixelFormat.BGR8:
								subtype = "RGB8";
								break;

							case Common.PixelFormat.AYUV:
								subtype = "AYUV";
								break;

							case Common.PixelFormat.YUY2:
								subtype = "YUY2";
								break;

							case Common.PixelFormat.YVYU:
								subtype = "YVYU";
								break;

							case Common.PixelFormat.YVU9:
								subtype = "YVU9";
								break;

							case Common.PixelFormat.UYVY:
								subtype = "UYVY";
								break;

							case Common.PixelFormat.NV12:
								subtype = "NV12";
								break;

							case Common.PixelFormat.YV12:
								subtype = "YV12";
								break;

							case Common.PixelFormat.IYUV:
								subtype = "IYUV";
								break;

							case Common.PixelFormat.Y210:
								subtype = "Y210";
								break;

							case Common.PixelFormat.Y216:
								subtype = "Y216";
								break;

							case Common.PixelFormat.Y410:
								subtype = "Y410";
								break;

							case Common.PixelFormat.Y416:
								subtype = "Y416";
								break;

							case Common.PixelFormat.YUV411P:
								subtype = "Y41P";
								break;

							case Common.PixelFormat.P210:
								subtype = "P210";
								break;

							case Common.PixelFormat.P216:
								subtype = "P216";
								break;

							case Common.PixelFormat.P010:
								subtype = "P010";
								break;

							case Common.PixelFormat.P016:
								subtype = "P016";
								break;

							case Common.PixelFormat.RGBA:
								// The prefixed name is produced here, although the decoder would
								// also accept plain "RGBA".
								subtype = "VAST_RGBA";
								break;

							default:
								return false;
						}
					}
					break;

				default:
					return false;
			};

			return true;
		}


		/// <summary>
		/// Builds the first eight hex digits of a subtype GUID from a four-character code. For
		/// example, "NV12" has ASCII bytes 4E 56 31 32 and yields "3231564E".
		/// </summary>
		private static string FourCC(string name)
		{
			// Characters beyond the fourth are ignored. A name shorter than four characters makes
			// the indexing below throw IndexOutOfRangeException.
			byte[] buffer = Encoding.ASCII.GetBytes(name);
			// Bytes are written in reverse order. The first GUID group is printed as one 32-bit
			// number with its most significant digits first, so reversing puts the first character
			// in the lowest byte, as in the "NV12" example above.
			return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", buffer[3], buffer[2], buffer[1], buffer[0]);
		}
	}
}
