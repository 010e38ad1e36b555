// Stand-in for the Android host API (Android.Widget.BaseAdapter): a plain replacement holding only what the app calls; it does no device work.

using Android.Database;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Widget;

/// <summary>An adapter telling its observers when its data changed.</summary>
public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
{
	readonly List<DataSetObserver> m_observers = new List<DataSetObserver>();
	public BaseAdapter() { }
	public BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public abstract int Count { get; }
	public abstract Java.Lang.Object GetItem(int position);
	public abstract long GetItemId(int position);
	public abstract View GetView(int position, View convertView, ViewGroup parent);
	public virtual bool HasStableIds => false;
	public virtual bool IsEmpty => Count == 0;
	public virtual bool AreAllItemsEnabled() => true;
	public virtual bool IsEnabled(int position) => true;
	public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
	public void RegisterDataSetObserver(DataSetObserver observer) => m_observers.Add(observer);
	public void UnregisterDataSetObserver(DataSetObserver observer) => m_observers.Remove(observer);
	public virtual void NotifyDataSetChanged() { foreach (var o in m_observers.ToArray()) o.OnChanged(); }
	public virtual void NotifyDataSetInvalidated() { foreach (var o in m_observers.ToArray()) o.OnInvalidated(); }
}
