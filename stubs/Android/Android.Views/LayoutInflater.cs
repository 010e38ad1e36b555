// Stand-in for the Android host API (Android.Views.LayoutInflater): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System;

namespace Android.Views;

/// <summary>
/// Builds views from the app's layout XML (Resources/layout/NAME.xml): each element's tag names
/// the view type (a plain name in Android.Widget / Android.Views / Android.Webkit, or a full
/// class name matched without regard to case), made with (Context, IAttributeSet).
/// </summary>
public class LayoutInflater : Java.Lang.Object
{
	static readonly string[] s_plainNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
	static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
	LayoutInflater(Context context) { Context = context; }
	public Context Context { get; }
	public static LayoutInflater From(Context context) => new LayoutInflater(context);
	public static LayoutInflater FromContext(Context context) => From(context);
	public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
	public View Inflate(int resource, ViewGroup root, bool attachToRoot)
	{
		var doc = Context.Resources.GetLayout(resource);
		return Inflate(doc.Root, root, attachToRoot);
	}
	View Inflate(XElement element, ViewGroup root, bool attachToRoot)
	{
		if (element.Name.LocalName == "merge")
		{
			if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
			AddChildren(element, root);
			return root;
		}
		var view = CreateView(element);
		if (view is ViewGroup group) AddChildren(element, group);
		view.FinishInflate();
		if (root == null) return view;
		// As Android's inflater: the parent makes the child's layout parameters of its own kind from the layout attributes.
		var layoutParams = root.GenerateLayoutParams(new AttributeSet(element, Context));
		if (attachToRoot) { root.AddView(view, layoutParams); return root; }
		view.LayoutParameters = layoutParams;
		return view;
	}
	void AddChildren(XElement element, ViewGroup parent)
	{
		foreach (var child in element.Elements())
		{
			string tag = child.Name.LocalName;
			// Skipped here; Android's inflater uses requestFocus to give the parent focus and tag
			// to set a tag on it.
			if (tag == "requestFocus" || tag == "tag") continue;
			if (tag == "include")
			{
				var layout = (string)child.Attribute("layout");
				int id = ResourceIdManager.GetId("layout", layout?.Substring(layout.IndexOf('/') + 1) ?? "");
				var included = Inflate(id, parent, false);
				var attrs = new AttributeSet(child, Context);
				int includeId = attrs.GetIdResourceValue(-1);
				if (includeId != -1) included.Id = includeId;
				if (attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "layout_width") != null) included.LayoutParameters = parent.GenerateLayoutParams(attrs);
				parent.AddView(included);
				continue;
			}
			Inflate(child, parent, true);
		}
	}
	View CreateView(XElement element)
	{
		string tag = element.Name.LocalName;
		if (tag == "view") tag = (string)element.Attribute("class");
		// Here a fragment element becomes a plain FrameLayout; on Android the activity's fragment
		// machinery creates the fragment.
		if (tag == "fragment") tag = "FrameLayout";
		var type = FindType(tag) ?? throw new InflateException("Binary XML file: Error inflating class " + tag);
		var attrs = new AttributeSet(element, Context);
		var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
		if (ctor != null) return (View)Invoke(ctor, new object[] { Context, attrs }, tag);
		// Android requires the (Context, AttributeSet) constructor; here a Context-only
		// constructor is also accepted, and the view gets only its id.
		ctor = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException("Binary XML file: Error inflating class " + tag + ": no (Context, IAttributeSet) constructor");
		var v = (View)Invoke(ctor, new object[] { Context }, tag);
		v.Id = attrs.GetIdResourceValue(-1);
		return v;
	}
	static object Invoke(ConstructorInfo ctor, object[] args, string tag)
	{
		try { return ctor.Invoke(args); }
		catch (TargetInvocationException e) { throw new InflateException("Binary XML file: Error inflating class " + tag, e.InnerException); }
	}
	/// <summary>The view type a layout tag names, or null.</summary>
	public static Type FindType(string tag)
	{
		lock (s_types)
		{
			if (s_types.TryGetValue(tag, out var t)) return t;
			var names = tag.Contains('.')
				? new[] { tag, tag.StartsWith("com.google.android.material.", StringComparison.Ordinal) ? "Google.Android.Material." + tag.Substring(28) : tag }
				: s_plainNamespaces.Select(ns => ns + "." + tag).ToArray();
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (var n in names)
				{
					t = asm.GetType(n, false, true);
					if (t != null && typeof(View).IsAssignableFrom(t)) return s_types[tag] = t;
				}
			}
			return null;
		}
	}
}
