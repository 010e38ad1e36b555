// Stand-in for the Android host API (Android.Graphics.BitmapFactory): a plain replacement holding only what the app calls; it does no device work.

using System.IO;
using System;

namespace Android.Graphics;

/// <summary>Reads bitmaps written by Bitmap.Compress; other files give null (no image decoding).</summary>
public static class BitmapFactory
{
	public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);
	public static Bitmap DecodeFile(string pathName, Options opts)
	{
		if (!File.Exists(pathName)) return null;
		using var s = File.OpenRead(pathName);
		return DecodeStream(s, null, opts);
	}
	public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);
	public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
	{
		try
		{
			var b = Bitmap.Read(stream);
			if (opts != null) { opts.OutWidth = b.Width; opts.OutHeight = b.Height; if (opts.InJustDecodeBounds) return null; }
			return b;
		}
		catch (EndOfStreamException) { return null; }
		catch (OverflowException) { return null; }
		catch (OutOfMemoryException) { return null; }
	}
	public class Options : Java.Lang.Object
	{
		public bool InJustDecodeBounds { get; set; }
		public int InSampleSize { get; set; }
		public int OutWidth { get; set; }
		public int OutHeight { get; set; }
		public Bitmap.Config InPreferredConfig { get; set; }
	}
}
