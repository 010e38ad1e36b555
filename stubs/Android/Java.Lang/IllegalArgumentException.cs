// Stand-in for the Android host API (Java.Lang.IllegalArgumentException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class IllegalArgumentException : RuntimeException
{
	public IllegalArgumentException() { }
	public IllegalArgumentException(string message) : base(message) { }
}
