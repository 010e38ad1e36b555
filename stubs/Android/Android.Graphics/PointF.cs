// Stand-in for the Android host API (Android.Graphics.PointF): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class PointF : Java.Lang.Object
{
	public PointF() { }
	public PointF(float x, float y) { X = x; Y = y; }
	public float X { get; set; }
	public float Y { get; set; }
}
