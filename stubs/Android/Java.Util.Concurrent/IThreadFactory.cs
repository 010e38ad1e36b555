// Stand-in for the Android host API (Java.Util.Concurrent.IThreadFactory): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Java.Util.Concurrent;

public interface IThreadFactory : IJavaObject
{
	Java.Lang.Thread NewThread(Java.Lang.IRunnable r);
}
