// Stand-in for the Android host API (Android.App.ApplicationAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
public sealed class ApplicationAttribute : Attribute
{
	public string Label { get; set; }
	public string Icon { get; set; }
	public string Theme { get; set; }
	public bool Debuggable { get; set; }
}
