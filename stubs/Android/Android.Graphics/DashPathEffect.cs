// Stand-in for the Android host API (Android.Graphics.DashPathEffect): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class DashPathEffect : PathEffect
{
	public DashPathEffect(float[] intervals, float phase) { Intervals = intervals; Phase = phase; }
	public float[] Intervals { get; }
	public float Phase { get; }
}
