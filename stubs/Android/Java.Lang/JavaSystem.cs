// Stand-in for the Android host API (Java.Lang.JavaSystem): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Lang;

public static class JavaSystem
{
	public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
	public static void Gc() => GC.Collect();
}
