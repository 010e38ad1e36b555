// Stand-in for the Android host API (Java.Nio.BufferOverflowException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Nio;

public class BufferOverflowException : Java.Lang.RuntimeException
{
}
