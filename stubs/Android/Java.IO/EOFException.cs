// Stand-in for the Android host API (Java.IO.EOFException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.IO;

public class EOFException : IOException
{
	public EOFException() { }
	public EOFException(string message) : base(message) { }
}
