// Stand-in for the Android host API (Android.Media.MediaFormat): a plain replacement holding only what the app calls; it does no device work.

using Java.Nio;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Media;

/// <summary>A media format: typed values by key.</summary>
public sealed class MediaFormat : Java.Lang.Object
{
	public const string KeyMime = "mime";
	public const string KeyWidth = "width";
	public const string KeyHeight = "height";
	public const string KeyDuration = "durationUs";
	public const string KeyDurationUs = "durationUs";
	public const string KeySampleRate = "sample-rate";
	public const string KeyChannelCount = "channel-count";
	public const string KeyBitRate = "bitrate";
	public const string KeyFrameRate = "frame-rate";
	public const string KeyIFrameInterval = "i-frame-interval";
	public const string KeyColorFormat = "color-format";
	public const string KeyStride = "stride";
	public const string KeySliceHeight = "slice-height";
	public const string KeyProfile = "profile";
	public const string KeyLevel = "level";
	public const string KeyRotation = "rotation-degrees";
	public const string KeyMaxInputSize = "max-input-size";
	public const string KeyBitrateMode = "bitrate-mode";
	public const string KeyAacProfile = "aac-profile";
	public const string KeyLanguage = "language";
	internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
	public static MediaFormat CreateVideoFormat(string mime, int width, int height) { var f = new MediaFormat(); f.SetString(KeyMime, mime); f.SetInteger(KeyWidth, width); f.SetInteger(KeyHeight, height); return f; }
	public static MediaFormat CreateAudioFormat(string mime, int sampleRate, int channelCount) { var f = new MediaFormat(); f.SetString(KeyMime, mime); f.SetInteger(KeySampleRate, sampleRate); f.SetInteger(KeyChannelCount, channelCount); return f; }
	public bool ContainsKey(string name) => Values.ContainsKey(name);
	/// <summary>
	/// Convert accepts any stored numeric or numeric-string value here, so a long or float key can
	/// be read as an int; Android throws ClassCastException for a wrong type.
	/// </summary>
	public int GetInteger(string name) => Values.TryGetValue(name, out var v) ? Convert.ToInt32(v) : throw new Java.Lang.NullPointerException("No integer for " + name);
	public int GetInteger(string name, int defaultValue) => Values.TryGetValue(name, out var v) ? Convert.ToInt32(v) : defaultValue;
	public long GetLong(string name) => Values.TryGetValue(name, out var v) ? Convert.ToInt64(v) : throw new Java.Lang.NullPointerException("No long for " + name);
	public float GetFloat(string name) => Values.TryGetValue(name, out var v) ? Convert.ToSingle(v) : throw new Java.Lang.NullPointerException("No float for " + name);
	/// <summary>
	/// A value of another type yields null in this stub instead of Android's ClassCastException.
	/// </summary>
	public string GetString(string name) => Values.TryGetValue(name, out var v) ? v as string : null;
	public ByteBuffer GetByteBuffer(string name) => Values.TryGetValue(name, out var v) && v is byte[] b ? ByteBuffer.Wrap((byte[])b.Clone()) : null;
	public void SetInteger(string name, int value) => Values[name] = value;
	public void SetLong(string name, long value) => Values[name] = value;
	public void SetFloat(string name, float value) => Values[name] = value;
	public void SetString(string name, string value) => Values[name] = value;
	public void SetByteBuffer(string name, ByteBuffer bytes) { var d = bytes.Duplicate(); var a = new byte[d.Remaining()]; d.Get(a); Values[name] = a; }
	public MediaFormat Copy() { var f = new MediaFormat(); foreach (var kv in Values) f.Values[kv.Key] = kv.Value; return f; }
	public override string ToString() => "{" + string.Join(", ", Values.Select(kv => kv.Key + "=" + kv.Value)) + "}";
}
