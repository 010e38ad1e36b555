// Stand-in for the Android host API (Java.Lang.Exception): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Java.Lang;

public class Exception : Throwable
{
	public Exception() { }
	public Exception(string message) : base(message) { }
	public Exception(string message, System.Exception inner) : base(message, inner) { }
	public Exception(IntPtr handle, JniHandleOwnership transfer) { }
}
