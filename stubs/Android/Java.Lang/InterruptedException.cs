// Stand-in for the Android host API (Java.Lang.InterruptedException): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using System.Threading;
using System;

namespace Java.Lang;

public class InterruptedException : Exception
{
	public InterruptedException() { }
	public InterruptedException(string message) : base(message) { }
}
