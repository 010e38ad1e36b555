// Stand-in for the Android host API (Android.Views.Animations.TranslateAnimation): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views.Animations;

public class TranslateAnimation : Animation
{
	public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { ToXDelta = toXDelta; ToYDelta = toYDelta; }
	public float ToXDelta { get; }
	public float ToYDelta { get; }
}
