// Stand-in for the Android host API (Android.Webkit.IValueCallback): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Webkit;

public interface IValueCallback : IJavaObject
{
	void OnReceiveValue(Java.Lang.Object value);
}
