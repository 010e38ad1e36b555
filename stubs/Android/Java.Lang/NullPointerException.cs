// Stand-in for the Android host API (Java.Lang.NullPointerException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class NullPointerException : RuntimeException
{
	public NullPointerException() { }
	public NullPointerException(string message) : base(message) { }
}
