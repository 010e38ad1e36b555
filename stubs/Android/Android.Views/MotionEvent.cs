// Stand-in for the Android host API (Android.Views.MotionEvent): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views;

/// <summary>A touch at a point, made by the host.</summary>
public sealed class MotionEvent : Java.Lang.Object
{
	readonly float m_x, m_y;
	MotionEvent(MotionEventActions action, float x, float y, long time) { Action = action; m_x = x; m_y = y; EventTime = time; }
	public static MotionEvent Obtain(long downTime, long eventTime, [GeneratedEnum] MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y, eventTime);
	public MotionEventActions Action { get; }
	public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
	public long EventTime { get; }
	public int PointerCount => 1;
	public float RawX => m_x;
	public float RawY => m_y;
	public float GetX() => m_x;
	public float GetY() => m_y;
	public float GetX(int pointerIndex) => m_x;
	public float GetY(int pointerIndex) => m_y;
	public void Recycle() { }
}
