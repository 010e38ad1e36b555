// Stand-in for the Android host API (Android.Graphics.Bitmap): a plain replacement holding only what the app calls; it does no device work.

using System.IO;
using System;

namespace Android.Graphics;

/// <summary>An image of a size and format, holding its pixels (ARGB ints).</summary>
public sealed class Bitmap : Java.Lang.Object
{
	Bitmap(int width, int height, Config config) { Width = width; Height = height; BitmapConfig = config; Pixels = new int[width * height]; }
	public int Width { get; }
	public int Height { get; }
	public Config BitmapConfig { get; }
	public int[] Pixels { get; }
	public bool IsRecycled { get; private set; }
	public int ByteCount => Width * Height * 4;
	public Config GetConfig() => BitmapConfig;
	public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);
	public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
	{
		var b = new Bitmap(width, height, source.BitmapConfig);
		for (int r = 0; r < height; r++) Array.Copy(source.Pixels, (y + r) * source.Width + x, b.Pixels, r * width, width);
		return b;
	}
	public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
	{
		var b = new Bitmap(dstWidth, dstHeight, src.BitmapConfig);
		for (int r = 0; r < dstHeight; r++)
			for (int c = 0; c < dstWidth; c++)
				b.Pixels[r * dstWidth + c] = src.Pixels[(r * src.Height / dstHeight) * src.Width + c * src.Width / dstWidth];
		return b;
	}
	public int GetPixel(int x, int y) => Pixels[y * Width + x];
	public void SetPixel(int x, int y, int color) => Pixels[y * Width + x] = color;
	public void EraseColor(int color) => Array.Fill(Pixels, color);
	public void Recycle() => IsRecycled = true;
	/// <summary>Takes the pixels from RGBA bytes (as GL reads them), row by row from the buffer's position.</summary>
	public void CopyPixelsFromBuffer(Java.Nio.Buffer src)
	{
		var bytes = new byte[Width * Height * 4];
		((Java.Nio.ByteBuffer)src).Get(bytes);
		for (int i = 0; i < Pixels.Length; i++)
			Pixels[i] = (bytes[i * 4 + 3] << 24) | (bytes[i * 4] << 16) | (bytes[i * 4 + 1] << 8) | bytes[i * 4 + 2];
	}
	/// <summary>Writes the pixels as a plain stream: width, height, then ARGB ints (no encoding is done).</summary>
	public bool Compress(CompressFormat format, int quality, Stream stream)
	{
		var w = new BinaryWriter(stream);
		w.Write(Width); w.Write(Height);
		foreach (var p in Pixels) w.Write(p);
		w.Flush();
		return true;
	}
	internal static Bitmap Read(Stream stream)
	{
		var r = new BinaryReader(stream);
		var b = new Bitmap(r.ReadInt32(), r.ReadInt32(), Config.Argb8888);
		for (int i = 0; i < b.Pixels.Length; i++) b.Pixels[i] = r.ReadInt32();
		return b;
	}
	public sealed class Config : Java.Lang.Object
	{
		Config(string name) { Name = name; }
		public string Name { get; }
		public static Config Argb8888 { get; } = new Config("ARGB_8888");
		public static Config Rgb565 { get; } = new Config("RGB_565");
		public static Config Alpha8 { get; } = new Config("ALPHA_8");
	}
	public sealed class CompressFormat : Java.Lang.Object
	{
		CompressFormat(string name) { Name = name; }
		public string Name { get; }
		public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG");
		public static CompressFormat Png { get; } = new CompressFormat("PNG");
	}
}
