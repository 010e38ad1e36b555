// Stand-in for the Android host API (Android.Views.Animations.DecelerateInterpolator): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Views.Animations;

public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
{
	readonly float m_factor;
	public DecelerateInterpolator(float factor) { m_factor = factor; }
	public float GetInterpolation(float input) => m_factor == 1f ? 1f - (1f - input) * (1f - input) : (float)(1.0 - Math.Pow(1.0 - input, 2 * m_factor));
}
