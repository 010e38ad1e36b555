// Stand-in for the Android host API (Android.Media.MediaPlayer): a plain replacement holding only what the app calls; it does no device work.

using System;
using System.Diagnostics;

namespace Android.Media;

/// <summary>
/// A player that plays nothing aloud: its position runs with the clock while it plays, up to the
/// duration read from the source (files written by MediaMuxer; 0 for others).
/// </summary>
public class MediaPlayer : Java.Lang.Object
{
	readonly Stopwatch m_clock = new Stopwatch();
	string m_source;
	public int Duration { get; private set; }
	public int CurrentPosition => (int)Math.Min(m_clock.ElapsedMilliseconds, Duration);
	public bool IsPlaying => m_clock.IsRunning;
	public float Volume { get; private set; } = 1f;
	public void SetDataSource(string path) => m_source = path;
	/// <summary>Reads the duration of the source.</summary>
	public void PrepareAsync()
	{
		var retriever = new MediaMetadataRetriever();
		try
		{
			retriever.SetDataSource(m_source);
			Duration = int.TryParse(retriever.ExtractMetadata(MetadataKey.Duration), out int ms) ? ms : 0;
		}
		catch (Java.IO.IOException) { Duration = 0; }
		finally { retriever.Release(); }
	}
	public void Start() => m_clock.Start();
	public void Pause() => m_clock.Stop();
	public void Stop() => m_clock.Reset();
	public void Reset() { m_clock.Reset(); m_source = null; Duration = 0; }
	public void SetVolume(float leftVolume, float rightVolume) => Volume = Math.Max(leftVolume, rightVolume);
}
