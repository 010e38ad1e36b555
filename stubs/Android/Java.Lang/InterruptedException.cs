// Stand-in for the Android host API (Java.Lang.InterruptedException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class InterruptedException : Exception
{
	public InterruptedException() { }
	public InterruptedException(string message) : base(message) { }
}
