// Stand-in for the Android host API (Android.Media.AudioFormat): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public sealed class AudioFormat : Java.Lang.Object
{
	internal AudioFormat(Encoding encoding, int sampleRate) { Encoding = encoding; SampleRate = sampleRate; }
	public Encoding Encoding { get; }
	public int SampleRate { get; }
}
