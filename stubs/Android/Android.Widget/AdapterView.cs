// Stand-in for the Android host API (Android.Widget.AdapterView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace Android.Widget;

/// <summary>
/// A view showing an adapter's items: each item's view is made by the adapter and added as a
/// child whenever the adapter is set or its data changes, so the host sees them.
/// </summary>
public abstract class AdapterView : ViewGroup
{
	IAdapter m_adapter;
	readonly Observer m_observer;
	protected AdapterView(Context context) : base(context) { m_observer = new Observer(this); }
	protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { m_observer = new Observer(this); }
	protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	protected AdapterView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { m_observer = new Observer(this); }
	public const int InvalidPosition = -1;
	public int SelectedItemPosition { get; private set; } = InvalidPosition;
	public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && m_adapter != null ? m_adapter.GetItem(SelectedItemPosition) : null;
	public int Count => m_adapter?.Count ?? 0;
	/// <summary>
	/// Every item is treated as on screen, unlike Android, which reports the visible range.
	/// </summary>
	public int FirstVisiblePosition => 0;
	public int LastVisiblePosition => Count - 1;
	public event EventHandler<ItemClickEventArgs> ItemClick;
	public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
	public event EventHandler<ItemSelectedEventArgs> ItemSelected;
	public event EventHandler<NothingSelectedEventArgs> NothingSelected;
	protected IAdapter RawAdapter
	{
		get => m_adapter;
		set
		{
			m_adapter?.UnregisterDataSetObserver(m_observer);
			m_adapter = value;
			m_adapter?.RegisterDataSetObserver(m_observer);
			Populate();
		}
	}
	protected virtual void Populate()
	{
		RemoveAllViews();
		if (m_adapter == null) return;
		// convertView is always null, so adapters never get a view to reuse.
		for (int i = 0; i < m_adapter.Count; i++) AddView(m_adapter.GetView(i, null, this));
	}
	public Java.Lang.Object GetItemAtPosition(int position) => m_adapter?.GetItem(position);
	public long GetItemIdAtPosition(int position) => m_adapter?.GetItemId(position) ?? -1;
	public int GetPositionForView(View view) { for (var v = view; v != null; v = v.Parent as View) { int i = IndexOfChild(v); if (i >= 0) return i; } return InvalidPosition; }
	public virtual void SetSelection(int position)
	{
		SelectedItemPosition = position;
		// This fires at once on every call, even for an unchanged position, unlike Android, which
		// reports on layout and only on a change. Because every item is a child, the child index
		// equals the item position.
		if (position >= 0) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(position), position, GetItemIdAtPosition(position)));
		else NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
	}
	/// <summary>Taps an item: the item click handlers run.</summary>
	public virtual bool PerformItemClick(View view, int position, long id)
	{
		if (ItemClick == null) return false;
		ItemClick(this, new ItemClickEventArgs(this, view, position, id));
		return true;
	}
	public bool PerformItemLongClick(View view, int position, long id)
	{
		if (ItemLongClick == null) return false;
		var e = new ItemLongClickEventArgs(true, this, view, position, id);
		ItemLongClick(this, e);
		return e.Handled;
	}
	sealed class Observer : DataSetObserver
	{
		readonly AdapterView m_owner;
		public Observer(AdapterView owner) { m_owner = owner; }
		public override void OnChanged() => m_owner.Populate();
		public override void OnInvalidated() => m_owner.Populate();
	}
	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
		public AdapterView Parent { get; }
		public View View { get; }
		public int Position { get; }
		public long Id { get; }
	}
	public class ItemLongClickEventArgs : ItemClickEventArgs
	{
		public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
		public bool Handled { get; set; }
	}
	public class ItemSelectedEventArgs : ItemClickEventArgs
	{
		public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
	}
	public class NothingSelectedEventArgs : EventArgs
	{
		public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
		public AdapterView Parent { get; }
	}
}
