// Stand-in for the Android host API (Android.Media.AudioTrack): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Android.Media;

/// <summary>A speaker: it takes the samples written; its play head counts the frames taken while playing.</summary>
public class AudioTrack : Java.Lang.Object
{
	readonly int m_bytesPerFrame;
	long m_framesWritten;
	public AudioTrack([GeneratedEnum] Stream streamType, int sampleRateInHz, [GeneratedEnum] ChannelOut channelConfig, [GeneratedEnum] Encoding audioFormat, int bufferSizeInBytes, [GeneratedEnum] AudioTrackMode mode)
	{
		SampleRate = sampleRateInHz;
		int channels = channelConfig == ChannelOut.Stereo ? 2 : 1;
		m_bytesPerFrame = channels * (audioFormat == Encoding.Pcm8bit ? 1 : 2);
	}
	public int SampleRate { get; }
	public AudioTrackState State => AudioTrackState.Initialized;
	public PlayState PlayState { get; private set; } = PlayState.Stopped;
	public int PlaybackHeadPosition => (int)m_framesWritten;
	public float Volume { get; private set; } = 1f;
	public int PlaybackRate { get; private set; }
	public static int GetMinBufferSize(int sampleRateInHz, [GeneratedEnum] ChannelOut channelConfig, [GeneratedEnum] Encoding audioFormat) => Math.Max(1024, sampleRateInHz / 10 * 2 * (channelConfig == ChannelOut.Stereo ? 2 : 1));
	public void Play() => PlayState = PlayState.Playing;
	public void Pause() => PlayState = PlayState.Paused;
	public void Stop() { PlayState = PlayState.Stopped; }
	public void Flush() { }
	public void Release() => Stop();
	public int SetVolume(float gain) { Volume = gain; return 0; }
	public int SetStereoVolume(float leftGain, float rightGain) { Volume = Math.Max(leftGain, rightGain); return 0; }
	public int SetPlaybackRate(int sampleRateInHz) { PlaybackRate = sampleRateInHz; return 0; }
	public int Write(byte[] audioData, int offsetInBytes, int sizeInBytes) { m_framesWritten += sizeInBytes / m_bytesPerFrame; return sizeInBytes; }
	public int Write(short[] audioData, int offsetInShorts, int sizeInShorts) { m_framesWritten += sizeInShorts * 2 / m_bytesPerFrame; return sizeInShorts; }
}
