// Stand-in for the Android host API (Android.OS.SystemClock): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

public static class SystemClock
{
	public static long ElapsedRealtime() => System.Environment.TickCount64;
	public static long UptimeMillis() => System.Environment.TickCount64;
}
