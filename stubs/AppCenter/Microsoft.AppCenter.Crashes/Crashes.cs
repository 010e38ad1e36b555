// Stand-in for Microsoft App Center (Microsoft.AppCenter.Crashes.Crashes): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Collections.Generic;
using System;

namespace Microsoft.AppCenter.Crashes;

/// <summary>Crash reports, kept in memory.</summary>
public static class Crashes
{
	public static List<Exception> Errors { get; } = new List<Exception>();
	public static void TrackError(Exception exception, IDictionary<string, string> properties = null) { lock (Errors) Errors.Add(exception); }
}
