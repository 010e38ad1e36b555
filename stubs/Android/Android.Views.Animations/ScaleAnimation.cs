// Stand-in for the Android host API (Android.Views.Animations.ScaleAnimation): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views.Animations;

public class ScaleAnimation : Animation
{
	public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { ToX = toX; ToY = toY; }
	public float ToX { get; }
	public float ToY { get; }
}
