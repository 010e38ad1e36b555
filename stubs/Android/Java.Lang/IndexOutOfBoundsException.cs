// Stand-in for the Android host API (Java.Lang.IndexOutOfBoundsException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class IndexOutOfBoundsException : RuntimeException
{
	public IndexOutOfBoundsException() { }
	public IndexOutOfBoundsException(string message) : base(message) { }
}
