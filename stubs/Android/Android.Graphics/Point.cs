// Stand-in for the Android host API (Android.Graphics.Point): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class Point : Java.Lang.Object
{
	public Point() { }
	public Point(int x, int y) { X = x; Y = y; }
	public int X { get; set; }
	public int Y { get; set; }
}
