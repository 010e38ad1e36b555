// Stand-in for the Android host API (Android.Graphics.Rect): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class Rect : Java.Lang.Object
{
	public Rect() { }
	public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
	public int Left { get; set; }
	public int Top { get; set; }
	public int Right { get; set; }
	public int Bottom { get; set; }
	public int Width() => Right - Left;
	public int Height() => Bottom - Top;
	public int CenterX() => (Left + Right) / 2;
	public int CenterY() => (Top + Bottom) / 2;
	public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
	public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
}
