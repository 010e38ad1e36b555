// Stand-in for the Android host API (Android.Util.Log): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Util;

/// <summary>The host log: written to standard error.</summary>
public static class Log
{
	static int Write(string level, string tag, string msg) { Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
	public static int Debug(string tag, string msg) => Write("D", tag, msg);
	public static int Info(string tag, string msg) => Write("I", tag, msg);
	public static int Warn(string tag, string msg) => Write("W", tag, msg);
	public static int Error(string tag, string msg) => Write("E", tag, msg);
	public static int Verbose(string tag, string msg) => Write("V", tag, msg);
}
