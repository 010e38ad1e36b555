// Stand-in for the Android host API (Android.Media.SoundPool): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Media;

/// <summary>Short sounds: loaded ones get ids, played ones are counted.</summary>
public class SoundPool : Java.Lang.Object
{
	int m_next;
	public SoundPool(int maxStreams, [GeneratedEnum] Stream streamType, int srcQuality) { }
	public int PlayCount { get; private set; }
	public int Load(Android.Content.Context context, int resId, int priority) => ++m_next;
	public int Load(string path, int priority) => ++m_next;
	public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate) { PlayCount++; return soundID; }
	public void Release() { }
}
