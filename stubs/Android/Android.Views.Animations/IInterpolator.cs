// Stand-in for the Android host API (Android.Views.Animations.IInterpolator): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views.Animations;

public interface IInterpolator : IJavaObject
{
	float GetInterpolation(float input);
}
