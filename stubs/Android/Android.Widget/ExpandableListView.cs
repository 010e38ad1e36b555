// Stand-in for the Android host API (Android.Widget.ExpandableListView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Widget;

/// <summary>Groups with their children; expanded groups show their child views under them.</summary>
public class ExpandableListView : ListView
{
	IExpandableListAdapter m_adapter;
	readonly HashSet<int> m_expanded = new HashSet<int>();
	readonly Observer m_observer;
	public ExpandableListView(Context context) : base(context) { m_observer = new Observer(this); }
	public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { m_observer = new Observer(this); }
	public ExpandableListView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public event EventHandler<GroupClickEventArgs> GroupClick;
	public event EventHandler<ChildClickEventArgs> ChildClick;
	public event EventHandler<GroupExpandEventArgs> GroupExpand;
	public event EventHandler<GroupCollapseEventArgs> GroupCollapse;
	public void SetAdapter(IExpandableListAdapter adapter)
	{
		m_adapter?.UnregisterDataSetObserver(m_observer);
		m_adapter = adapter;
		m_adapter?.RegisterDataSetObserver(m_observer);
		Rebuild();
	}
	public IExpandableListAdapter ExpandableListAdapter => m_adapter;
	public bool IsGroupExpanded(int groupPosition) => m_expanded.Contains(groupPosition);
	public bool ExpandGroup(int groupPosition) { if (!m_expanded.Add(groupPosition)) return false; GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition)); Rebuild(); return true; }
	public bool CollapseGroup(int groupPosition) { if (!m_expanded.Remove(groupPosition)) return false; GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition)); Rebuild(); return true; }
	void Rebuild()
	{
		RemoveAllViews();
		if (m_adapter == null) return;
		for (int g = 0; g < m_adapter.GroupCount; g++)
		{
			bool open = m_expanded.Contains(g);
			AddView(m_adapter.GetGroupView(g, open, null, this));
			if (!open) continue;
			int n = m_adapter.GetChildrenCount(g);
			for (int c = 0; c < n; c++) AddView(m_adapter.GetChildView(g, c, c == n - 1, null, this));
		}
	}
	/// <summary>Taps a group: its click handlers run, else it is expanded or collapsed.</summary>
	public bool PerformGroupClick(int groupPosition)
	{
		// The clicked view is always null here, unlike Android, which passes the group's view.
		if (GroupClick != null) { var e = new GroupClickEventArgs(this, null, groupPosition, m_adapter.GetGroupId(groupPosition)); GroupClick(this, e); if (e.Handled) return true; }
		return IsGroupExpanded(groupPosition) ? CollapseGroup(groupPosition) : ExpandGroup(groupPosition);
	}
	public bool PerformChildClick(int groupPosition, int childPosition)
	{
		if (ChildClick == null) return false;
		// As with group clicks, the clicked view is null here rather than the child's view.
		var e = new ChildClickEventArgs(this, null, groupPosition, childPosition, m_adapter.GetChildId(groupPosition, childPosition));
		ChildClick(this, e);
		return e.Handled;
	}
	sealed class Observer : DataSetObserver
	{
		readonly ExpandableListView m_owner;
		public Observer(ExpandableListView owner) { m_owner = owner; }
		public override void OnChanged() => m_owner.Rebuild();
		public override void OnInvalidated() => m_owner.Rebuild();
	}
	public class GroupClickEventArgs : EventArgs
	{
		public GroupClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, long id) { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; Id = id; }
		public bool Handled { get; set; }
		public ExpandableListView Parent { get; }
		public View ClickedView { get; }
		public int GroupPosition { get; }
		public long Id { get; }
	}
	public class ChildClickEventArgs : EventArgs
	{
		public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id) { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
		public bool Handled { get; set; }
		public ExpandableListView Parent { get; }
		public View ClickedView { get; }
		public int GroupPosition { get; }
		public int ChildPosition { get; }
		public long Id { get; }
	}
	public class GroupExpandEventArgs : EventArgs { public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; } public int GroupPosition { get; } }
	public class GroupCollapseEventArgs : EventArgs { public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; } public int GroupPosition { get; } }
}
