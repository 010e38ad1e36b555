// Stand-in for the Android host API (Android.Runtime.ResourceIdManager): a plain replacement holding only what the app calls; it does no device work.
using System.Collections.Generic;
using System;

namespace Android.Runtime;

/// <summary>
/// The app's resource ids by kind and name, read from its generated Resource class (nested classes
/// Layout, Id, String, Color, ... holding int constants) once a host registers it.
/// </summary>
public static class ResourceIdManager
{
	static readonly Dictionary<int, (string Kind, string Name)> s_byId = new Dictionary<int, (string, string)>();
	static readonly Dictionary<(string, string), int> s_byName = new Dictionary<(string, string), int>();
	/// <summary>Called by the Resource class's static constructors; the ids are constants already.</summary>
	public static void UpdateIdValues() { }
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
			bool ok = s_byId.TryGetValue(id, out var v);
			kind = v.Kind; name = v.Name;
			return ok;
		}
	}
	/// <summary>The id of a resource of a kind, 0 when there is none.</summary>
	public static int GetId(string kind, string name)
	{
		lock (s_byId) return s_byName.TryGetValue((kind, name), out int id) ? id : 0;
	}
}
