// Stand-in for the Android host API (Java.Lang.Error): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Lang;

public class Error : Throwable
{
	public Error() { }
	public Error(string message) : base(message) { }
	public Error(string message, Throwable cause) : base(message, cause) { }
}
