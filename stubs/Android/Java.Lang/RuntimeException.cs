// Stand-in for the Android host API (Java.Lang.RuntimeException): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Java.Lang;

public class RuntimeException : Exception
{
	public RuntimeException() { }
	public RuntimeException(string message) : base(message) { }
	public RuntimeException(string message, System.Exception inner) : base(message, inner) { }
	public RuntimeException(IntPtr handle, JniHandleOwnership transfer) { }
}
