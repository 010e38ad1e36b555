// Stand-in for the Android host API (AndroidX.Lifecycle.ILifecycleOwner): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace AndroidX.Lifecycle;

public interface ILifecycleOwner : IJavaObject
{
	Lifecycle Lifecycle { get; }
}
