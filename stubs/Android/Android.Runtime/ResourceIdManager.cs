// Stand-in for the Android host API (Android.Runtime.ResourceIdManager): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;
using System;

namespace Android.Runtime;

/// <summary>
/// The app's resource ids by kind and name, read from its generated Resource class (nested classes
/// Layout, Id, String, Color, ... holding int constants), found among the loaded assemblies on the
/// first lookup or registered by a host.
/// </summary>
public static class ResourceIdManager
{
	static readonly Dictionary<int, (string Kind, string Name)> s_byId = new Dictionary<int, (string, string)>();
	static readonly Dictionary<(string, string), int> s_byName = new Dictionary<(string, string), int>();
	static readonly string[] s_kinds = { "Layout", "Id", "String", "Boolean", "Color", "Drawable", "Xml", "Menu", "Array" };
	static bool s_scanned;
	/// <summary>Reads the ids of every loaded Resource class (a class named Resource holding kind classes such as Layout or Id).</summary>
	public static void UpdateIdValues()
	{
		foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (asm == typeof(ResourceIdManager).Assembly || asm.IsDynamic) continue;
			Type[] types;
			try { types = asm.GetTypes(); }
			catch (System.Reflection.ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
			foreach (var t in types)
				if (t.Name == "Resource" && Array.Exists(t.GetNestedTypes(), n => Array.IndexOf(s_kinds, n.Name) >= 0)) Register(t);
		}
	}
	/// <summary>Reads the loaded Resource classes on the first lookup.</summary>
	static void Ensure()
	{
		if (s_scanned) return;
		s_scanned = true;
		UpdateIdValues();
	}
	/// <summary>Reads the ids of a Resource class (its nested classes' int constants).</summary>
	public static void Register(Type resourceClass)
	{
		lock (s_byId)
			foreach (var kind in resourceClass.GetNestedTypes())
				foreach (var f in kind.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
					if (f.FieldType == typeof(int) && f.IsLiteral)
					{
						int id = (int)f.GetRawConstantValue();
						string k = kind.Name.ToLowerInvariant();
						if (k == "boolean") k = "bool";
						else if (k == "styleable") continue;
						s_byId[id] = (k, f.Name);
						s_byName[(k, f.Name)] = id;
					}
	}
	/// <summary>The kind ("layout", "id", "string", "color", "bool", "array", ...) and name of an id.</summary>
	public static bool TryGetName(int id, out string kind, out string name)
	{
		lock (s_byId)
		{
			Ensure();
			bool ok = s_byId.TryGetValue(id, out var v);
			kind = v.Kind; name = v.Name;
			return ok;
		}
	}
	static int s_nextAddedId = 0x7e000001;
	/// <summary>
	/// The id of a name that the app's resources may not hold (a preference's key, for its row):
	/// the resource's own id, else one given for the rest of the run.
	/// </summary>
	public static int GetOrAddId(string kind, string name)
	{
		lock (s_byId)
		{
			Ensure();
			if (s_byName.TryGetValue((kind, name), out int id)) return id;
			id = s_nextAddedId++;
			s_byId[id] = (kind, name);
			s_byName[(kind, name)] = id;
			return id;
		}
	}
	/// <summary>The id of a resource of a kind, 0 when there is none.</summary>
	public static int GetId(string kind, string name)
	{
		lock (s_byId) { Ensure(); return s_byName.TryGetValue((kind, name), out int id) ? id : 0; }
	}
}
