// Stand-in for the Android host API (Android.Widget.ArrayAdapterOfT): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Widget;

/// <summary>An adapter over a list, each item shown as its text in a TextView.</summary>
public class ArrayAdapter<T> : BaseAdapter<T>
{
	readonly List<T> m_items;
	readonly Context m_context;
	readonly int m_resource;
	public ArrayAdapter(Context context, int resource) : this(context, resource, new List<T>()) { }
	public ArrayAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { m_items = new List<T>(); }
	/// <summary>
	/// The items are copied, so later changes to the given list do not show, unlike Android, which
	/// keeps that list.
	/// </summary>
	public ArrayAdapter(Context context, int resource, IList<T> objects) { m_context = context; m_resource = resource; m_items = objects.ToList(); }
	public ArrayAdapter(Context context, int resource, T[] objects) : this(context, resource, (IList<T>)objects) { }
	public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : this(context, resource, objects) { }
	public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects) : this(context, resource, (IList<T>)objects) { }
	public override View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
	public Context Context => m_context;
	public override int Count => m_items.Count;
	public override T this[int position] => m_items[position];
	public override long GetItemId(int position) => position;
	public void Add(T item) { m_items.Add(item); NotifyDataSetChanged(); }
	public void AddAll(ICollection<T> items) { m_items.AddRange(items); NotifyDataSetChanged(); }
	public void Clear() { m_items.Clear(); NotifyDataSetChanged(); }
	public int GetPosition(T item) => m_items.IndexOf(item);
	public void SetDropDownViewResource(int resource) { }
	/// <summary>
	/// The layout resource is ignored, and a reused TextView keeps its old text, unlike Android,
	/// which inflates the resource and sets the item's text.
	/// </summary>
	public override View GetView(int position, View convertView, ViewGroup parent) => convertView as TextView ?? new TextView(m_context) { Text = m_items[position]?.ToString() };
}
