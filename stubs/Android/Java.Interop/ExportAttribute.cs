// Stand-in for the Android host API (Java.Interop.ExportAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Interop;

/// <summary>Marks a method as called from the host by name; nothing calls it here.</summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
public sealed class ExportAttribute : Attribute
{
	public ExportAttribute() { }
	public ExportAttribute(string name) { Name = name; }
	public string Name { get; }
}
