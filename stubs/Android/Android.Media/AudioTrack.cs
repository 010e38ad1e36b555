// Stand-in for the Android host API (Android.Media.AudioTrack): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Diagnostics;
using System.Threading;
using System;

namespace Android.Media;

/// <summary>
/// A streaming speaker: while playing, its play head takes the frames written at the playback
/// rate (never past the last written); a write waits while its buffer (the size it was made with)
/// is full and playing, and returns a short count when paused or stopped (on entry or meanwhile).
/// Flush (not while playing) and stop drop what is buffered and bring the head back to 0.
/// </summary>
public class AudioTrack : Java.Lang.Object
{
	readonly object m_lock = new object();
	readonly Stopwatch m_clock = Stopwatch.StartNew();
	readonly int m_bytesPerFrame, m_bufferSize;
	long m_bytesWritten;
	double m_head, m_headTime;
	public AudioTrack([GeneratedEnum] Stream streamType, int sampleRateInHz, [GeneratedEnum] ChannelOut channelConfig, [GeneratedEnum] Encoding audioFormat, int bufferSizeInBytes, [GeneratedEnum] AudioTrackMode mode)
	{
		SampleRate = PlaybackRate = sampleRateInHz;
		int channels = channelConfig == ChannelOut.Stereo ? 2 : 1;
		m_bytesPerFrame = channels * (audioFormat == Encoding.Pcm8bit ? 1 : 2);
		m_bufferSize = bufferSizeInBytes;
	}
	public int SampleRate { get; }
	public AudioTrackState State => AudioTrackState.Initialized;
	public PlayState PlayState { get; private set; } = PlayState.Stopped;
	public int PlaybackHeadPosition { get { lock (m_lock) return (int)Advance(); } }
	public float Volume { get; private set; } = 1f;
	public int PlaybackRate { get; private set; }
	public static int GetMinBufferSize(int sampleRateInHz, [GeneratedEnum] ChannelOut channelConfig, [GeneratedEnum] Encoding audioFormat) => Math.Max(1024, sampleRateInHz / 10 * 2 * (channelConfig == ChannelOut.Stereo ? 2 : 1));
	public void Play() => SetState(PlayState.Playing, false);
	public void Pause() => SetState(PlayState.Paused, false);
	public void Stop() => SetState(PlayState.Stopped, true);
	public void Flush() => SetState(PlayState, PlayState != PlayState.Playing);
	public void Release() => Stop();
	public int SetVolume(float gain) { Volume = gain; return 0; }
	public int SetStereoVolume(float leftGain, float rightGain) { Volume = Math.Max(leftGain, rightGain); return 0; }
	public int SetPlaybackRate(int sampleRateInHz) { lock (m_lock) { Advance(); PlaybackRate = sampleRateInHz; } return 0; }
	public int Write(byte[] audioData, int offsetInBytes, int sizeInBytes) => Take(sizeInBytes);
	public int Write(short[] audioData, int offsetInShorts, int sizeInShorts) => Take(sizeInShorts * 2) / 2;

	/// <summary>The head (in frames) brought to now: it moves only while playing, up to the frames written.</summary>
	double Advance()
	{
		double now = m_clock.Elapsed.TotalSeconds;
		if (PlayState == PlayState.Playing)
			m_head = Math.Min(m_bytesWritten / m_bytesPerFrame, m_head + (now - m_headTime) * PlaybackRate);
		m_headTime = now;
		return m_head;
	}

	void SetState(PlayState state, bool drop)
	{
		lock (m_lock)
		{
			Advance();
			PlayState = state;
			if (drop)
			{
				m_bytesWritten = 0;
				m_head = 0;
			}
			Monitor.PulseAll(m_lock);
		}
	}

	/// <summary>Takes what room the buffer has, waiting for the head to make more while playing.</summary>
	int Take(int size)
	{
		lock (m_lock)
		{
			int taken = 0;
			while (true)
			{
				long room = m_bufferSize - (m_bytesWritten - (long)Advance() * m_bytesPerFrame);
				int n = (int)Math.Max(0, Math.Min(room, size - taken));
				m_bytesWritten += n;
				taken += n;
				if (taken == size || PlayState != PlayState.Playing)
					return taken;
				Monitor.Wait(m_lock, Math.Max(1, (int)((size - taken) / m_bytesPerFrame * 1000L / Math.Max(1, PlaybackRate))));
			}
		}
	}
}
