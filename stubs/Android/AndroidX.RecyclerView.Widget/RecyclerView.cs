// Stand-in for the Android host API (AndroidX.RecyclerView.Widget.RecyclerView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System;

namespace AndroidX.RecyclerView.Widget;

/// <summary>
/// A list whose adapter makes and binds a view holder per item; every item's view is added as a
/// child when the adapter is set or reports a change, so the host sees the whole list.
/// </summary>
public class RecyclerView : ViewGroup
{
	Adapter m_adapter;
	readonly List<ViewHolder> m_holders = new List<ViewHolder>();
	readonly List<ItemDecoration> m_decorations = new List<ItemDecoration>();
	readonly List<OnScrollListener> m_scrollListeners = new List<OnScrollListener>();
	public RecyclerView(Context context) : base(context) { }
	public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public RecyclerView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public LayoutManager GetLayoutManager() => m_layoutManager;
	LayoutManager m_layoutManager;
	public bool HasFixedSize { get; set; }
	/// <summary>
	/// Always null in this stub, unlike RecyclerView, which has a default item animator.
	/// </summary>
	public ItemAnimator GetItemAnimator() => null;
	public void SetItemAnimator(ItemAnimator animator) { }
	public void SetLayoutManager(LayoutManager layout) => m_layoutManager = layout;
	public Adapter GetAdapter() => m_adapter;
	public void SetAdapter(Adapter adapter)
	{
		m_adapter?.Detach(this);
		m_adapter = adapter;
		m_adapter?.Attach(this);
		Rebuild();
	}
	public void AddItemDecoration(ItemDecoration decor) => m_decorations.Add(decor);
	public void AddOnScrollListener(OnScrollListener listener) => m_scrollListeners.Add(listener);
	public void RemoveOnScrollListener(OnScrollListener listener) => m_scrollListeners.Remove(listener);
	/// <summary>
	/// Scrolling does nothing in this stub, since every item's view is already present.
	/// </summary>
	public void ScrollToPosition(int position) { }
	public void SmoothScrollToPosition(int position) { }
	public ViewHolder FindViewHolderForAdapterPosition(int position) => position >= 0 && position < m_holders.Count ? m_holders[position] : null;
	public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
	public event EventHandler<RecyclerEventArgs> RecyclerEvent;
	public class RecyclerEventArgs : EventArgs { public RecyclerEventArgs(ViewHolder holder) { Holder = holder; } public ViewHolder Holder { get; } }
	public ViewHolder GetChildViewHolder(View child) => m_holders.Find(h => h.ItemView == child);
	public int GetChildAdapterPosition(View child) => m_holders.FindIndex(h => h.ItemView == child);
	internal void Rebuild()
	{
		foreach (var h in m_holders) { RecyclerEvent?.Invoke(this, new RecyclerEventArgs(h)); m_adapter?.OnViewRecycled(h); }
		RemoveAllViews();
		m_holders.Clear();
		if (m_adapter == null) return;
		for (int i = 0; i < m_adapter.ItemCount; i++)
		{
			var holder = m_adapter.OnCreateViewHolder(this, m_adapter.GetItemViewType(i));
			holder.Position = i;
			holder.ItemId = m_adapter.HasStableIds ? m_adapter.GetItemId(i) : -1;
			// Only the two-argument bind is called, so payloads never arrive and ItemViewType
			// stays at its default, unlike RecyclerView, which binds with payloads and records
			// each holder's view type.
			m_adapter.OnBindViewHolder(holder, i);
			m_holders.Add(holder);
			if (holder.ItemView.Parent is ViewGroup old) old.RemoveView(holder.ItemView);
			AddView(holder.ItemView);
		}
	}
	public const int NoPosition = -1;
	/// <summary>Makes and binds the views of items.</summary>
	public abstract class Adapter : Java.Lang.Object
	{
		readonly List<RecyclerView> m_views = new List<RecyclerView>();
		public Adapter() { }
		public Adapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
		public abstract int ItemCount { get; }
		public bool HasStableIds { get; set; }
		public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
		public abstract void OnBindViewHolder(ViewHolder holder, int position);
		public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
		public virtual int GetItemViewType(int position) => 0;
		public virtual long GetItemId(int position) => NoPosition;
		public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
		public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }
		public virtual void OnViewRecycled(Java.Lang.Object holder) { }
		internal void Attach(RecyclerView view) { m_views.Add(view); OnAttachedToRecyclerView(view); }
		internal void Detach(RecyclerView view) { m_views.Remove(view); OnDetachedFromRecyclerView(view); }
		void Changed() { foreach (var v in m_views.ToArray()) v.Rebuild(); }
		/// <summary>
		/// Every notify method rebuilds the whole list with its position arguments ignored, so each
		/// holder is created and bound again, unlike RecyclerView, which updates only the named
		/// items.
		/// </summary>
		public void NotifyDataSetChanged() => Changed();
		public void NotifyItemChanged(int position) => Changed();
		public void NotifyItemChanged(int position, Java.Lang.Object payload) => Changed();
		public void NotifyItemInserted(int position) => Changed();
		public void NotifyItemRemoved(int position) => Changed();
		public void NotifyItemMoved(int fromPosition, int toPosition) => Changed();
		public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();
		public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed();
		public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed();
	}
	/// <summary>An item's view and where it stands in the list.</summary>
	public abstract class ViewHolder : Java.Lang.Object
	{
		protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
		protected ViewHolder(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
		public View ItemView { get; }
		internal int Position { get; set; } = NoPosition;
		public int AdapterPosition => Position;
		public int LayoutPosition => Position;
		public int BindingAdapterPosition => Position;
		public int AbsoluteAdapterPosition => Position;
		public long ItemId { get; internal set; } = NoPosition;
		public int ItemViewType { get; internal set; }
		public bool IsRecyclable { get; set; } = true;
	}
	public abstract class LayoutManager : Java.Lang.Object
	{
		public virtual bool CanScrollVertically() => true;
		public virtual bool CanScrollHorizontally() => false;
	}
	public abstract class ItemDecoration : Java.Lang.Object
	{
		/// <summary>
		/// Decorations are stored but never asked for offsets or drawing in this stub, unlike
		/// RecyclerView, which calls them during layout and drawing.
		/// </summary>
		public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
		public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
	}
	public abstract class ItemAnimator : Java.Lang.Object
	{
	}
	public abstract class OnScrollListener : Java.Lang.Object
	{
		public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
		public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
	}
	public class State : Java.Lang.Object
	{
	}
}
