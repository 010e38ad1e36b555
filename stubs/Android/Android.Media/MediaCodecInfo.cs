// Stand-in for the Android host API (Android.Media.MediaCodecInfo): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Android.Media;

public sealed class MediaCodecInfo : Java.Lang.Object
{
	internal MediaCodecInfo(string name, bool encoder) { Name = name; IsEncoder = encoder; }
	public string Name { get; }
	public bool IsEncoder { get; }
	public string[] GetSupportedTypes() => new[] { "video/avc", "audio/mp4a-latm" };
	public sealed class CodecProfileLevel : Java.Lang.Object
	{
		public const int AVCProfileBaseline = 1;
		public const int AVCProfileMain = 2;
		public const int AVCProfileHigh = 8;
		public const int AACObjectLC = 2;
	}
}
