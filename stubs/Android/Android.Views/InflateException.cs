// Stand-in for the Android host API (Android.Views.InflateException): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public class InflateException : Java.Lang.RuntimeException
{
	public InflateException(string message) : base(message) { }
	public InflateException(string message, System.Exception inner) : base(message, inner) { }
}
