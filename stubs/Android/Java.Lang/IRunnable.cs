// Stand-in for the Android host API (Java.Lang.IRunnable): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Java.Lang;

public interface IRunnable : IJavaObject
{
	void Run();
}
