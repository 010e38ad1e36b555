// Stand-in for the Android host API (Java.Interop.JavaObjectExtensions): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Interop;

public static class JavaObjectExtensions
{
	public static T JavaCast<T>(this Android.Runtime.IJavaObject instance) where T : class => instance as T;
}
