// Stand-in for the Android host API (Android.Media.MediaMetadataRetriever): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Media;

/// <summary>Reads a file's metadata from its tracks (files written by MediaMuxer); frames are blank.</summary>
public class MediaMetadataRetriever : Java.Lang.Object
{
	MediaExtractor m_extractor;
	public void SetDataSource(string path) { m_extractor = new MediaExtractor(); m_extractor.SetDataSource(path); }
	public void SetDataSource(string path, IDictionary<string, string> headers) => SetDataSource(path);
	public void SetDataSource(Android.Content.Context context, Android.Net.Uri uri) => SetDataSource(uri.Path);
	public string ExtractMetadata([GeneratedEnum] MetadataKey keyCode)
	{
		if (m_extractor == null) return null;
		var formats = Enumerable.Range(0, m_extractor.TrackCount).Select(m_extractor.GetTrackFormat).ToList();
		var video = formats.FirstOrDefault(f => f.GetString(MediaFormat.KeyMime)?.StartsWith("video/") == true);
		switch (keyCode)
		{
			// The longest track's durationUs is reported in milliseconds; for example, 2500000
			// becomes "2500".
			case MetadataKey.Duration: return formats.Count == 0 ? null : (formats.Max(f => f.ContainsKey(MediaFormat.KeyDuration) ? f.GetLong(MediaFormat.KeyDuration) : 0) / 1000).ToString();
			case MetadataKey.VideoWidth: return video?.GetInteger(MediaFormat.KeyWidth, 0).ToString();
			case MetadataKey.VideoHeight: return video?.GetInteger(MediaFormat.KeyHeight, 0).ToString();
			case MetadataKey.VideoRotation: return video == null ? null : video.GetInteger(MediaFormat.KeyRotation, 0).ToString();
			case MetadataKey.HasVideo: return video != null ? "yes" : null;
			case MetadataKey.HasAudio: return formats.Any(f => f.GetString(MediaFormat.KeyMime)?.StartsWith("audio/") == true) ? "yes" : null;
			case MetadataKey.Mimetype: return formats.Count > 0 ? "video/mp4" : null;
		}
		return null;
	}
	public Android.Graphics.Bitmap GetFrameAtTime(long timeUs, [GeneratedEnum] Option option)
	{
		var v = ExtractMetadata(MetadataKey.VideoWidth); var h = ExtractMetadata(MetadataKey.VideoHeight);
		// The bitmap returned is blank and only matches the video size; the time and option are
		// ignored, whereas Android decodes a real frame.
		return v == null ? null : Android.Graphics.Bitmap.CreateBitmap(Math.Max(1, int.Parse(v)), Math.Max(1, int.Parse(h)), Android.Graphics.Bitmap.Config.Argb8888);
	}
	public Android.Graphics.Bitmap GetFrameAtTime(long timeUs, int option) => GetFrameAtTime(timeUs, (Option)option);
	public Android.Graphics.Bitmap GetFrameAtTime(long timeUs) => GetFrameAtTime(timeUs, Option.ClosestSync);
	public void Release() { m_extractor?.Release(); m_extractor = null; }
}
