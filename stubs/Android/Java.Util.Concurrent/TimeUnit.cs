// Stand-in for the Android host API (Java.Util.Concurrent.TimeUnit): a plain replacement holding only what the app calls; it does no device work.

namespace Java.Util.Concurrent;

public enum TimeUnit { Nanoseconds, Microseconds, Milliseconds, Seconds, Minutes, Hours, Days }
