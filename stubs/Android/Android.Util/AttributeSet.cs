// Stand-in for the Android host API (Android.Util.AttributeSet): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using System.Linq;
using System.Xml.Linq;

namespace Android.Util;

/// <summary>The attributes of one layout element; "@type/name" references are resolved to ids.</summary>
public class AttributeSet : Java.Lang.Object, IAttributeSet
{
	public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
	readonly XAttribute[] m_attrs;
	readonly Context m_context;
	public AttributeSet(XElement element, Context context) { m_attrs = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); m_context = context; }
	public int AttributeCount => m_attrs.Length;
	public string GetAttributeName(int index) => m_attrs[index].Name.LocalName;
	public string GetAttributeValue(int index) => m_attrs[index].Value;
	public string GetAttributeValue(string namespaceUri, string name)
	{
		// An attribute with no namespace matches any namespace asked for, and a null namespace
		// matches every attribute.
		var a = m_attrs.FirstOrDefault(x => x.Name.LocalName == name && (namespaceUri == null || x.Name.NamespaceName == namespaceUri || x.Name.NamespaceName == ""));
		return a?.Value;
	}
	public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) => bool.TryParse(GetAttributeValue(namespaceUri, attribute), out bool b) ? b : defaultValue;
	/// <summary>
	/// Only decimal text is read here; Android also reads "0x" hexadecimal and "#" colour values.
	/// </summary>
	public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) => int.TryParse(GetAttributeValue(namespaceUri, attribute), out int i) ? i : defaultValue;
	public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue) => Reference(GetAttributeValue(namespaceUri, attribute)) ?? defaultValue;
	public int GetIdResourceValue(int defaultValue) => Reference(GetAttributeValue(AndroidNamespace, "id")) ?? defaultValue;
	/// <summary>An android: attribute as text, "@string/name" read from the resources.</summary>
	public string GetText(string name)
	{
		var v = GetAttributeValue(AndroidNamespace, name);
		if (v == null || !v.StartsWith("@string/")) return v;
		int id = Reference(v) ?? 0;
		return id == 0 ? v : (m_context?.Resources ?? Android.Content.Res.Resources.System).GetString(id);
	}
	static int? Reference(string value)
	{
		if (value == null || !value.StartsWith("@")) return null;
		var parts = value.Substring(1).TrimStart('+').Split('/');
		if (parts.Length != 2) return null;
		int id = ResourceIdManager.GetId(parts[0], parts[1]);
		return id == 0 ? null : id;
	}
}
