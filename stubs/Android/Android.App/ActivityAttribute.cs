// Stand-in for the Android host API (Android.App.ActivityAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class)]
public sealed class ActivityAttribute : Attribute
{
	public string Label { get; set; }
	public string Theme { get; set; }
	public string Name { get; set; }
	public string Icon { get; set; }
	public bool MainLauncher { get; set; }
	public bool NoHistory { get; set; }
	public bool Exported { get; set; }
	public bool ResizeableActivity { get; set; }
	public LaunchMode LaunchMode { get; set; }
	public Android.Views.SoftInput WindowSoftInputMode { get; set; }
	public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
}
