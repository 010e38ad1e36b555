// Stand-in for the Android host API (Android.Widget.BaseExpandableListAdapter): a plain replacement holding only what the app calls; it does no device work.

using Android.Database;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Widget;

public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
{
	readonly List<DataSetObserver> m_observers = new List<DataSetObserver>();
	public BaseExpandableListAdapter() { }
	public BaseExpandableListAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public abstract int GroupCount { get; }
	public abstract int GetChildrenCount(int groupPosition);
	public abstract Java.Lang.Object GetGroup(int groupPosition);
	public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
	public abstract long GetGroupId(int groupPosition);
	public abstract long GetChildId(int groupPosition, int childPosition);
	public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
	public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
	public abstract bool IsChildSelectable(int groupPosition, int childPosition);
	public virtual bool HasStableIds => false;
	/// <summary>
	/// A duplicate or unknown observer is added or ignored quietly here, unlike Android, which
	/// throws IllegalStateException.
	/// </summary>
	public void RegisterDataSetObserver(DataSetObserver observer) => m_observers.Add(observer);
	public void UnregisterDataSetObserver(DataSetObserver observer) => m_observers.Remove(observer);
	public virtual void NotifyDataSetChanged() { foreach (var o in m_observers.ToArray()) o.OnChanged(); }
}
