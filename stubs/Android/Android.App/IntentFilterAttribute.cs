// Stand-in for the Android host API (Android.App.IntentFilterAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class IntentFilterAttribute : Attribute
{
	public IntentFilterAttribute(string[] actions) { Actions = actions; }
	public string[] Actions { get; }
	public string[] Categories { get; set; }
	public string DataScheme { get; set; }
	public string[] DataSchemes { get; set; }
	public string DataHost { get; set; }
	public string[] DataHosts { get; set; }
	public string DataPath { get; set; }
}
