// Stand-in for the Android host API (Android.Media.MediaMuxer): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Media;

/// <summary>
/// Writes tracks' samples to a file in the host's own plain container (formats, then samples in
/// the order written), which MediaExtractor reads back. No MP4 is made.
/// </summary>
public class MediaMuxer : Java.Lang.Object
{
	internal const string Magic = "RENMEVIK-HOST-MEDIA-1";
	readonly System.IO.Stream m_stream;
	readonly List<MediaFormat> m_tracks = new List<MediaFormat>();
	readonly List<(int Track, long Time, MediaCodecBufferFlags Flags, byte[] Data)> m_samples = new List<(int, long, MediaCodecBufferFlags, byte[])>();
	bool m_started;
	public MediaMuxer(string path, [GeneratedEnum] MuxerOutputType format) { m_stream = File.Create(path); }
	public MediaMuxer(Java.IO.FileDescriptor fd, [GeneratedEnum] MuxerOutputType format) { m_stream = fd.Stream; }
	public int OrientationHint { get; private set; }
	public void SetOrientationHint(int degrees) => OrientationHint = degrees;
	public int AddTrack(MediaFormat format)
	{
		if (m_started) throw new Java.Lang.IllegalStateException("Muxer is not initialized.");
		m_tracks.Add(format.Copy()); return m_tracks.Count - 1;
	}
	public void Start() => m_started = true;
	public void WriteSampleData(int trackIndex, ByteBuffer byteBuf, MediaCodec.BufferInfo bufferInfo)
	{
		// The track index is not checked here; an index with no track fails only later, in Stop,
		// while Android throws IllegalArgumentException at this call.
		if (!m_started) throw new Java.Lang.IllegalStateException("Can't write, muxer is not started");
		var d = byteBuf.Duplicate(); d.Clear(); d.Position(bufferInfo.Offset);
		var data = new byte[bufferInfo.Size]; d.Get(data, 0, data.Length);
		m_samples.Add((trackIndex, bufferInfo.PresentationTimeUs, bufferInfo.Flags, data));
	}
	public void Stop()
	{
		if (!m_started) throw new Java.Lang.IllegalStateException("Can't stop due to wrong state.");
		m_started = false;
		var w = new BinaryWriter(m_stream);
		w.Write(Magic); w.Write(OrientationHint); w.Write(m_tracks.Count);
		foreach (var t in m_tracks)
		{
			long last = m_samples.Where(s => m_tracks[s.Track] == t).Select(s => s.Time).DefaultIfEmpty(0).Max();
			// If a track has no duration, it is set from that track's latest sample time, so
			// MediaExtractor and MediaMetadataRetriever can read it back.
			if (!t.ContainsKey(MediaFormat.KeyDuration)) t.SetLong(MediaFormat.KeyDuration, last);
			w.Write(t.Values.Count);
			foreach (var kv in t.Values)
			{
				w.Write(kv.Key);
				switch (kv.Value)
				{
					case int i: w.Write('i'); w.Write(i); break;
					case long l: w.Write('l'); w.Write(l); break;
					case float f: w.Write('f'); w.Write(f); break;
					case byte[] b: w.Write('b'); w.Write(b.Length); w.Write(b); break;
					default: w.Write('s'); w.Write(kv.Value?.ToString() ?? ""); break;
				}
			}
		}
		w.Write(m_samples.Count);
		foreach (var s in m_samples) { w.Write(s.Track); w.Write(s.Time); w.Write((int)s.Flags); w.Write(s.Data.Length); w.Write(s.Data); }
		w.Flush();
	}
	public void Release() => m_stream.Dispose();
}
