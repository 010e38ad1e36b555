// Stand-in for the Android host API (Java.Util.Concurrent.IFuture): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Java.Util.Concurrent;

public interface IFuture : IJavaObject
{
	bool Cancel(bool mayInterruptIfRunning);
	bool IsCancelled { get; }
	bool IsDone { get; }
}
