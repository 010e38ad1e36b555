// Stand-in for the Android host API (Java.IO.ISerializable): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Java.IO;

public interface ISerializable : IJavaObject
{
}
