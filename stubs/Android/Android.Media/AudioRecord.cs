// Stand-in for the Android host API (Android.Media.AudioRecord): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Diagnostics;
using System;

namespace Android.Media;

/// <summary>A microphone that records silence, delivered at the pace of real time.</summary>
public class AudioRecord : Java.Lang.Object
{
	readonly Stopwatch m_clock = new Stopwatch();
	long m_bytesDelivered;
	readonly int m_bytesPerSecond;
	public AudioRecord([GeneratedEnum] AudioSource audioSource, int sampleRateInHz, [GeneratedEnum] ChannelIn channelConfig, [GeneratedEnum] Encoding audioFormat, int bufferSizeInBytes)
	{
		SampleRate = sampleRateInHz;
		Format = new AudioFormat(audioFormat, sampleRateInHz);
		ChannelCount = channelConfig == ChannelIn.Stereo ? 2 : 1;
		m_bytesPerSecond = sampleRateInHz * ChannelCount * (audioFormat == Encoding.Pcm8bit ? 1 : 2);
	}
	public const int ErrorBadValue = -2;
	public const int Error = -1;
	public int SampleRate { get; }
	public int ChannelCount { get; }
	public AudioFormat Format { get; private set; }
	public State State => State.Initialized;
	public RecordState RecordingState { get; private set; } = RecordState.Stopped;
	public static int GetMinBufferSize(int sampleRateInHz, [GeneratedEnum] ChannelIn channelConfig, [GeneratedEnum] Encoding audioFormat) => sampleRateInHz <= 0 ? ErrorBadValue : Math.Max(1024, sampleRateInHz / 10 * 2 * (channelConfig == ChannelIn.Stereo ? 2 : 1));
	public void StartRecording() { RecordingState = RecordState.Recording; m_clock.Restart(); m_bytesDelivered = 0; }
	public void Stop() { RecordingState = RecordState.Stopped; m_clock.Stop(); }
	public void Release() => Stop();
	/// <summary>Fills the buffer with silence once real time has caught up with it.</summary>
	public int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
	{
		if (RecordingState != RecordState.Recording) return -3;
		long due = (m_bytesDelivered + sizeInBytes) * 1000 / m_bytesPerSecond - m_clock.ElapsedMilliseconds;
		if (due > 0) System.Threading.Thread.Sleep((int)due);
		Array.Clear(audioData, offsetInBytes, sizeInBytes);
		m_bytesDelivered += sizeInBytes;
		return sizeInBytes;
	}
	public int Read(short[] audioData, int offsetInShorts, int sizeInShorts)
	{
		var tmp = new byte[sizeInShorts * 2];
		int n = Read(tmp, 0, tmp.Length);
		if (n < 0) return n;
		Array.Clear(audioData, offsetInShorts, sizeInShorts);
		return sizeInShorts;
	}
}
