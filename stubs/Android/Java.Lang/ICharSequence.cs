// Stand-in for the Android host API (Java.Lang.ICharSequence): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Java.Lang;

public interface ICharSequence : IJavaObject
{
	string ToString();
}
