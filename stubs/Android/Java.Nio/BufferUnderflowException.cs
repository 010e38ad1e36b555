// Stand-in for the Android host API (Java.Nio.BufferUnderflowException): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Nio;

public class BufferUnderflowException : Java.Lang.RuntimeException
{
}
