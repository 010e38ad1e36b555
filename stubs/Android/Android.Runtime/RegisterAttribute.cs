// Stand-in for the Android host API (Android.Runtime.RegisterAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Runtime;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
public sealed class RegisterAttribute : Attribute
{
	public RegisterAttribute(string name) { Name = name; }
	public RegisterAttribute(string name, string signature, string connector) { Name = name; }
	public string Name { get; }
	public bool DoNotGenerateAcw { get; set; }
}
