// Stand-in for Microsoft App Center (Microsoft.AppCenter.Analytics.Analytics): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics;

/// <summary>Analytics events, kept in memory.</summary>
public static class Analytics
{
	public static List<(string Name, IDictionary<string, string> Properties)> Events { get; } = new List<(string, IDictionary<string, string>)>();
	public static void TrackEvent(string name, IDictionary<string, string> properties = null) { lock (Events) Events.Add((name, properties)); }
}
