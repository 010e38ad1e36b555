// Stand-in for the Android host API (Android.Content.ComponentName): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Content;

public sealed class ComponentName : Java.Lang.Object
{
	public ComponentName(Context context, Type type) { PackageName = context?.PackageName; Type = type; }
	public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
	public Type Type { get; }
	public string PackageName { get; }
	public string ClassName { get => m_className ?? Type?.FullName; private set => m_className = value; }
	string m_className;
}
