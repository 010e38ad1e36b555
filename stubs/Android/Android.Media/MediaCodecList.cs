// Stand-in for the Android host API (Android.Media.MediaCodecList): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Media;

public sealed class MediaCodecList : Java.Lang.Object
{
	public MediaCodecList([GeneratedEnum] MediaCodecListKind kind) { }
	public MediaCodecInfo[] GetCodecInfos() => new[] { new MediaCodecInfo("host.decoder", false), new MediaCodecInfo("host.encoder", true) };
	public string FindEncoderForFormat(MediaFormat format) => "host.encoder";
	public string FindDecoderForFormat(MediaFormat format) => "host.decoder";
}
