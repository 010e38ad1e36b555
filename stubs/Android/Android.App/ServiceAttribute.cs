// Stand-in for the Android host API (Android.App.ServiceAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class)]
public sealed class ServiceAttribute : Attribute
{
	public bool Exported { get; set; }
	public string Name { get; set; }
}
