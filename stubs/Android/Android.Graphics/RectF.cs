// Stand-in for the Android host API (Android.Graphics.RectF): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class RectF : Java.Lang.Object
{
	public RectF() { }
	public RectF(float left, float top, float right, float bottom) { Set(left, top, right, bottom); }
	public RectF(Rect r) { Set(r.Left, r.Top, r.Right, r.Bottom); }
	public float Left { get; set; }
	public float Top { get; set; }
	public float Right { get; set; }
	public float Bottom { get; set; }
	public float Width() => Right - Left;
	public float Height() => Bottom - Top;
	public float CenterX() => (Left + Right) / 2;
	public float CenterY() => (Top + Bottom) / 2;
	public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
	public bool Contains(float x, float y) => x >= Left && x < Right && y >= Top && y < Bottom;
	public override string ToString() => $"RectF({Left}, {Top}, {Right}, {Bottom})";
}
