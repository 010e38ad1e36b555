// Stand-in for the Android host API (Java.IO.IOException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.IO;

public class IOException : Java.Lang.Exception
{
	public IOException() { }
	public IOException(string message) : base(message) { }
	public IOException(string message, System.Exception inner) : base(message, inner) { }
}
