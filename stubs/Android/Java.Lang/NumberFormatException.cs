// Stand-in for the Android host API (Java.Lang.NumberFormatException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class NumberFormatException : IllegalArgumentException
{
	public NumberFormatException() { }
	public NumberFormatException(string message) : base(message) { }
}
