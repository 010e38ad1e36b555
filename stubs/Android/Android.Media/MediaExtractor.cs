// Stand-in for the Android host API (Android.Media.MediaExtractor): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Media;

/// <summary>
/// Reads the tracks and samples of a file (or an http(s) stream) written by MediaMuxer. Any other file has no tracks:
/// no demuxing of real containers is done.
/// </summary>
public class MediaExtractor : Java.Lang.Object
{
	readonly List<MediaFormat> m_tracks = new List<MediaFormat>();
	readonly List<(int Track, long Time, MediaCodecBufferFlags Flags, byte[] Data)> m_samples = new List<(int, long, MediaCodecBufferFlags, byte[])>();
	readonly HashSet<int> m_selected = new HashSet<int>();
	int m_index;
	bool m_remote;
	public int TrackCount => m_tracks.Count;
	/// <summary>A stream fetched over http is held whole: its cache runs from the current sample to its last; a file has none (-1).</summary>
	public long CachedDuration => !m_remote ? -1 : AtSample ? m_samples.Where(s => m_selected.Contains(s.Track)).Max(s => s.Time) - SampleTime : 0;
	public bool HasCacheReachedEndOfStream() => true;
	public void SetDataSource(string path) => SetDataSource(path, null);
	/// <summary>A file's path, or the http(s) URL of a stream, fetched whole with the headers given.</summary>
	public void SetDataSource(string path, IDictionary<string, string> headers)
	{
		// This stub downloads an http(s) source whole and blocks until it arrives. Android's
		// MediaExtractor reads network sources progressively and caches them as playback goes on.
		m_remote = path.StartsWith("http://") || path.StartsWith("https://");
		if (m_remote)
		{
			using var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, path);
			foreach (var header in headers ?? new Dictionary<string, string>()) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			try
			{
				using var response = s_http.Send(request);
				response.EnsureSuccessStatusCode();
				Read(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result));
			}
			catch (System.Exception e) when (e is System.Net.Http.HttpRequestException || e is System.AggregateException) { throw new Java.IO.IOException("Failed to instantiate extractor."); }
			return;
		}
		var local = path.StartsWith("file://") ? new System.Uri(path).LocalPath : path;
		if (!File.Exists(local)) throw new Java.IO.IOException("Failed to instantiate extractor.");
		using var s = File.OpenRead(local);
		Read(s);
	}
	public void SetDataSource(Java.IO.FileDescriptor fd) => Read(fd.Stream);
	/// <summary>
	/// This overload ignores the context and the headers and passes only uri.Path on. Android
	/// resolves content URIs through the content resolver and sends the headers with http requests.
	/// </summary>
	public void SetDataSource(Android.Content.Context context, Android.Net.Uri uri, IDictionary<string, string> headers) => SetDataSource(uri.Path);
	void Read(System.IO.Stream s)
	{
		m_tracks.Clear(); m_samples.Clear();
		var r = new BinaryReader(s);
		// A stream without the muxer header leaves the extractor with zero tracks and no exception
		// in this stub. Android throws an IOException from SetDataSource when it cannot recognise
		// the content.
		try { if (r.ReadString() != MediaMuxer.Magic) return; }
		catch (EndOfStreamException) { return; }
		catch (IOException) { return; }
		int orientation = r.ReadInt32();
		int n = r.ReadInt32();
		for (int t = 0; t < n; t++)
		{
			var f = new MediaFormat();
			int k = r.ReadInt32();
			for (int i = 0; i < k; i++)
			{
				string key = r.ReadString();
				switch (r.ReadChar())
				{
					case 'i': f.Values[key] = r.ReadInt32(); break;
					case 'l': f.Values[key] = r.ReadInt64(); break;
					case 'f': f.Values[key] = r.ReadSingle(); break;
					case 'b': f.Values[key] = r.ReadBytes(r.ReadInt32()); break;
					default: f.Values[key] = r.ReadString(); break;
				}
			}
			if (orientation != 0 && f.ContainsKey(MediaFormat.KeyWidth)) f.SetInteger(MediaFormat.KeyRotation, orientation);
			m_tracks.Add(f);
		}
		int count = r.ReadInt32();
		for (int i = 0; i < count; i++) m_samples.Add((r.ReadInt32(), r.ReadInt64(), (MediaCodecBufferFlags)r.ReadInt32(), r.ReadBytes(r.ReadInt32())));
	}
	public MediaFormat GetTrackFormat(int index) => m_tracks[index].Copy();
	public void SelectTrack(int index) { m_selected.Add(index); Skip(); }
	public void UnselectTrack(int index) => m_selected.Remove(index);
	void Skip() { while (m_index < m_samples.Count && !m_selected.Contains(m_samples[m_index].Track)) m_index++; }
	bool AtSample => m_index < m_samples.Count;
	public int SampleTrackIndex => AtSample ? m_samples[m_index].Track : -1;
	public long SampleTime => AtSample ? m_samples[m_index].Time : -1;
	public MediaExtractorSampleFlags SampleFlags => AtSample && m_samples[m_index].Flags.HasFlag(MediaCodecBufferFlags.KeyFrame) ? MediaExtractorSampleFlags.Sync : MediaExtractorSampleFlags.None;
	public long SampleSize => AtSample ? m_samples[m_index].Data.Length : -1;
	public int ReadSampleData(ByteBuffer byteBuf, int offset)
	{
		if (!AtSample) return -1;
		var data = m_samples[m_index].Data;
		byteBuf.Clear(); byteBuf.Position(offset); byteBuf.Put(data); byteBuf.Position(offset); byteBuf.Limit(offset + data.Length);
		return data.Length;
	}
	public bool Advance() { if (!AtSample) return false; m_index++; Skip(); return AtSample; }
	/// <summary>Moves to the sync sample at or before (PreviousSync), after (NextSync) or nearest to the time.</summary>
	public void SeekTo(long timeUs, [GeneratedEnum] MediaExtractorSeekTo mode)
	{
		var candidates = Enumerable.Range(0, m_samples.Count).Where(i => m_selected.Contains(m_samples[i].Track) && m_samples[i].Flags.HasFlag(MediaCodecBufferFlags.KeyFrame)).ToList();
		if (candidates.Count == 0) candidates = Enumerable.Range(0, m_samples.Count).Where(i => m_selected.Contains(m_samples[i].Track)).ToList();
		if (candidates.Count == 0) { m_index = m_samples.Count; return; }
		int before = candidates.LastOrDefault(i => m_samples[i].Time <= timeUs, candidates[0]);
		int after = candidates.FirstOrDefault(i => m_samples[i].Time >= timeUs, -1);
		m_index = mode switch
		{
			MediaExtractorSeekTo.NextSync => after < 0 ? m_samples.Count : after,
			MediaExtractorSeekTo.ClosestSync => after < 0 || timeUs - m_samples[before].Time <= m_samples[after].Time - timeUs ? before : after,
			_ => before,
		};
	}
	public void Release() { m_tracks.Clear(); m_samples.Clear(); }
	static readonly System.Net.Http.HttpClient s_http = new System.Net.Http.HttpClient();
}
