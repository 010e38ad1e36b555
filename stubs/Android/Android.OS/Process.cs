// Stand-in for the Android host API (Android.OS.Process): a plain replacement holding only what the app calls; it does no device work.

namespace Android.OS;

public static class Process
{
	public static void SetThreadPriority(ThreadPriority priority) { }
	public static int MyPid() => System.Environment.ProcessId;
}
