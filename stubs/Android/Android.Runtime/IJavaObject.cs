// Stand-in for the Android host API (Android.Runtime.IJavaObject): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Runtime;

public interface IJavaObject : IDisposable
{
	IntPtr Handle { get; }
}
