// Stand-in for the Android host API (Java.Lang.Class): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Lang;

public class Class : Object
{
	public Class(Type type) { Type = type; }
	public Type Type { get; }
	public string Name => Type.FullName;
	public string SimpleName => Type.Name;
	public static Class FromType(Type type) => new Class(type);
}
