// Stand-in for the Android host API (Java.Lang.Throwable): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Java.Lang;

public class Throwable : System.Exception
{
	public Throwable() { }
	public Throwable(string message) : base(message) { }
	public Throwable(string message, System.Exception inner) : base(message, inner) { }
	public Throwable(IntPtr handle, JniHandleOwnership transfer) { }
	public Throwable Cause => InnerException as Throwable;
	public string LocalizedMessage => Message;
	public void PrintStackTrace() => Console.Error.WriteLine(this);
}
