// Stand-in for the Android host API (AndroidX.Lifecycle.ILifecycleObserver): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace AndroidX.Lifecycle;

public interface ILifecycleObserver : IJavaObject
{
}
