// Stand-in for the Android host API (Android.Runtime.JNIEnv): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Runtime;

/// <summary>The host's JNI environment: there is none, the handle is zero.</summary>
public static class JNIEnv
{
	public static IntPtr Handle => IntPtr.Zero;
}
