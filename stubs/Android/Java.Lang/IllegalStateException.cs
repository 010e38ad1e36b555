// Stand-in for the Android host API (Java.Lang.IllegalStateException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class IllegalStateException : RuntimeException
{
	public IllegalStateException() { }
	public IllegalStateException(string message) : base(message) { }
}
