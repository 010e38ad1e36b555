// Stand-in for Microsoft App Center (Microsoft.AppCenter.AppCenter): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Collections.Generic;
using System;

namespace Microsoft.AppCenter;

/// <summary>App Center: the services started are kept (nothing is sent).</summary>
public static class AppCenter
{
	static readonly List<Type> s_started = new List<Type>();
	public static IReadOnlyList<Type> StartedServices { get { lock (s_started) return s_started.ToArray(); } }
	public static string AppSecret { get; private set; }
	public static void Start(string appSecret, params Type[] services) { lock (s_started) { AppSecret = appSecret; s_started.AddRange(services); } }
}
