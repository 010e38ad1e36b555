// Stand-in for the Android host API (Android.Content.Res.Resources): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Android.Content.Res;

/// <summary>
/// The app's resources, read from its resource folder (values/*.xml for strings, colours,
/// booleans, integers, dimensions and arrays; layout/*.xml for layouts), ids named through
/// <see cref="ResourceIdManager"/>.
/// </summary>
public class Resources : Java.Lang.Object
{
	static Resources s_system;
	Dictionary<(string, string), XElement> m_values;
	/// <summary>The app's resource folder (holding values/, layout/, ...); set by the host.</summary>
	public static string ResourceDirectory { get; set; }
	public static Resources System => s_system ??= new Resources();
	public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
	public Configuration Configuration { get; } = new Configuration();
	/// <summary>The values of values/*.xml by kind and name, read once.</summary>
	Dictionary<(string, string), XElement> Values
	{
		get
		{
			if (m_values != null) return m_values;
			var map = new Dictionary<(string, string), XElement>();
			var dir = ResourceDirectory == null ? null : Path.Combine(ResourceDirectory, "values");
			if (dir != null && Directory.Exists(dir))
				foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
					foreach (var e in XDocument.Load(file).Root.Elements())
					{
						string kind = e.Name.LocalName;
						if (kind == "item") kind = (string)e.Attribute("type") ?? kind;
						if (kind == "string-array" || kind == "integer-array") kind = "array";
						map[(kind, (string)e.Attribute("name"))] = e;
					}
			return m_values = map;
		}
	}
	XElement Value(string kind, int id)
	{
		if (!ResourceIdManager.TryGetName(id, out _, out string name) || !Values.TryGetValue((kind, name), out var e))
			throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
		return e;
	}
	/// <summary>Follows "@kind/name" references to the value they name.</summary>
	string Resolve(string kind, string text)
	{
		for (int i = 0; i < 10 && text != null && text.StartsWith("@"); i++)
		{
			var parts = text.Substring(1).TrimStart('+').Split('/');
			if (parts.Length != 2 || !Values.TryGetValue((parts[0], parts[1]), out var e)) break;
			text = e.Value;
		}
		return text;
	}
	public string GetString(int id) => Unescape(Resolve("string", Value("string", id).Value));
	public string GetString(int id, params object[] formatArgs) => JavaFormat(GetString(id), formatArgs);
	public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));
	public bool GetBoolean(int id) => bool.Parse(Resolve("bool", Value("bool", id).Value).Trim());
	public int GetInteger(int id) => int.Parse(Resolve("integer", Value("integer", id).Value).Trim(), CultureInfo.InvariantCulture);
	public Android.Graphics.Color GetColor(int id) => Android.Graphics.Color.ParseColor(Resolve("color", Value("color", id).Value).Trim());
	public Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);
	public float GetDimension(int id)
	{
		var text = Resolve("dimen", Value("dimen", id).Value).Trim();
		int unit = text.IndexOfAny("abcdefghijklmnopqrstuvwxyz".ToCharArray());
		float v = float.Parse(unit < 0 ? text : text.Substring(0, unit), CultureInfo.InvariantCulture);
		// Only dp, dip and sp are scaled here, and sp by Density alone; Android also converts pt,
		// in and mm and scales sp by the font-scaled density, so those units come back unconverted
		// in this stub.
		return unit >= 0 && (text.EndsWith("dp") || text.EndsWith("dip") || text.EndsWith("sp")) ? v * DisplayMetrics.Density : v;
	}
	public int GetDimensionPixelSize(int id) => (int)global::System.Math.Round(GetDimension(id));
	public string[] GetStringArray(int id) => Value("array", id).Elements("item").Select(e => Unescape(Resolve("string", e.Value))).ToArray();
	public int[] GetIntArray(int id) => Value("array", id).Elements("item").Select(e => int.Parse(Resolve("integer", e.Value).Trim(), CultureInfo.InvariantCulture)).ToArray();
	/// <summary>
	/// No image is loaded: the stub returns an empty Drawable carrying only the id, whereas Android
	/// loads and inflates the resource into a real drawable.
	/// </summary>
	public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { ResourceId = id };
	public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);
	public string GetResourceEntryName(int id) => ResourceIdManager.TryGetName(id, out _, out string name) ? name : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
	public int GetIdentifier(string name, string defType, string defPackage) => ResourceIdManager.GetId(defType, name);
	/// <summary>The text of a layout file (layout/NAME.xml) for an id.</summary>
	public XDocument GetLayout(int id)
	{
		if (!ResourceIdManager.TryGetName(id, out string kind, out string name) || ResourceDirectory == null)
			throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
		var path = Path.Combine(ResourceDirectory, kind, name + ".xml");
		if (!File.Exists(path)) throw new NotFoundException("File res/" + kind + "/" + name + ".xml from resource ID #0x" + id.ToString("x"));
		return XDocument.Load(path);
	}
	public Theme NewTheme() => new Theme(this);
	static string Unescape(string s) => s?.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\t", "\t");
	/// <summary>Formats with the host's %s / %d / %1$s placeholders.</summary>
	static string JavaFormat(string format, object[] args)
	{
		int next = 0;
		return global::System.Text.RegularExpressions.Regex.Replace(format, @"%(?:(\d+)\$)?([sdf%])", m =>
		{
			if (m.Groups[2].Value == "%") return "%";
			int i = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
			return i < args.Length ? Convert.ToString(args[i], CultureInfo.CurrentCulture) : m.Value;
		});
	}
	public class Theme : Java.Lang.Object
	{
		public Theme(Resources resources) { Resources = resources; }
		public Resources Resources { get; }
		/// <summary>
		/// Always false in this stub, so no theme attribute ever resolves and outValue is left
		/// untouched; Android fills outValue and returns true when the theme defines the attribute.
		/// </summary>
		public bool ResolveAttribute(int resid, Android.Util.TypedValue outValue, bool resolveRefs) => false;
	}
	public class NotFoundException : Java.Lang.RuntimeException
	{
		public NotFoundException(string message) : base(message) { }
	}
}
