// Stand-in for the Android host API (Android.OS.IParcelable): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.OS;

public interface IParcelable : IJavaObject
{
}
