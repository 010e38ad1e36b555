// Stand-in for the Android host API (Android.Graphics.Outline): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class Outline : Java.Lang.Object
{
	public Rect Bounds { get; } = new Rect();
	public bool IsOval { get; private set; }
	public void SetOval(int left, int top, int right, int bottom) { Bounds.Set(left, top, right, bottom); IsOval = true; }
	public void SetRect(int left, int top, int right, int bottom) { Bounds.Set(left, top, right, bottom); IsOval = false; }
}
