// Stand-in for the Android host API (Android.Media.MediaCodecInfo): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;

namespace Android.Media;

public sealed class MediaCodecInfo : Java.Lang.Object
{
	internal MediaCodecInfo(string name, bool encoder) { Name = name; IsEncoder = encoder; }
	public string Name { get; }
	public bool IsEncoder { get; }
	/// <summary>
	/// The same two types are listed for every codec in this stub, and GetCapabilitiesForType
	/// ignores its argument; Android reports what each real codec handles.
	/// </summary>
	public string[] GetSupportedTypes() => new[] { "video/avc", "audio/mp4a-latm" };
	public CodecCapabilities GetCapabilitiesForType(string type) => new CodecCapabilities(IsEncoder);
	/// <summary>What the host codec takes: any size, rate and bit rate.</summary>
	public sealed class CodecCapabilities : Java.Lang.Object
	{
		internal CodecCapabilities(bool encoder) { EncoderCapabilities = encoder ? new EncoderCaps() : null; }
		public IList<CodecProfileLevel> ProfileLevels { get; } = new List<CodecProfileLevel>();
		public IList<int> ColorFormats { get; } = new List<int> { (int)MediaCodecCapabilities.Formatsurface, (int)MediaCodecCapabilities.Formatyuv420semiplanar };
		public AudioCaps AudioCapabilities { get; } = new AudioCaps();
		public VideoCaps VideoCapabilities { get; } = new VideoCaps();
		public EncoderCaps EncoderCapabilities { get; }
	}
	public sealed class AudioCaps : Java.Lang.Object { public Android.Util.Range BitrateRange { get; } = new Android.Util.Range(1, int.MaxValue); }
	public sealed class VideoCaps : Java.Lang.Object
	{
		public Android.Util.Range BitrateRange { get; } = new Android.Util.Range(1, int.MaxValue);
		public Android.Util.Range SupportedFrameRates { get; } = new Android.Util.Range(0, 960);
		public Android.Util.Range SupportedWidths { get; } = new Android.Util.Range(2, 8192);
		public Android.Util.Range SupportedHeights { get; } = new Android.Util.Range(2, 8192);
	}
	/// <summary>
	/// Every bitrate mode is reported as supported here, unlike Android, which answers for the
	/// actual encoder.
	/// </summary>
	public sealed class EncoderCaps : Java.Lang.Object { public bool IsBitrateModeSupported([GeneratedEnum] BitrateMode mode) => true; }
	public sealed class CodecProfileLevel : Java.Lang.Object
	{
		public const int AVCProfileBaseline = 1;
		public const int AVCProfileMain = 2;
		public const int AVCProfileHigh = 8;
		public const int AACObjectLC = 2;
	}
}
