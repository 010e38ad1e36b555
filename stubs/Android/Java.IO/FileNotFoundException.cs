// Stand-in for the Android host API (Java.IO.FileNotFoundException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.IO;

public class FileNotFoundException : IOException
{
	public FileNotFoundException() { }
	public FileNotFoundException(string message) : base(message) { }
}
