// Stand-in for the Android host API (AndroidX.RecyclerView.Widget.ItemTouchHelper): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;

namespace AndroidX.RecyclerView.Widget;

/// <summary>Swipe and drag support; the host swipes an item with Swipe.</summary>
public class ItemTouchHelper : RecyclerView.ItemDecoration
{
	public const int Left = 4, Right = 8, Up = 1, Down = 2, Start = 16, End = 32;
	public const int ActionStateIdle = 0, ActionStateSwipe = 1, ActionStateDrag = 2;
	readonly Callback m_callback;
	RecyclerView m_view;
	public ItemTouchHelper(Callback callback) { m_callback = callback; }
	public void AttachToRecyclerView(RecyclerView recyclerView) => m_view = recyclerView;
	/// <summary>Swipes the item at a position in a direction (Left or Right).</summary>
	public void Swipe(int position, int direction)
	{
		var holder = m_view?.FindViewHolderForAdapterPosition(position);
		if (holder != null) m_callback.OnSwiped(holder, direction);
	}
	public abstract class Callback : Java.Lang.Object
	{
		public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);
		public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);
		public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
		public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }
		public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) { }
		public virtual bool IsItemViewSwipeEnabled => true;
		public virtual bool IsLongPressDragEnabled => true;
	}
	public abstract class SimpleCallback : Callback
	{
		readonly int m_dragDirs, m_swipeDirs;
		protected SimpleCallback(int dragDirs, int swipeDirs) { m_dragDirs = dragDirs; m_swipeDirs = swipeDirs; }
		public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => (m_swipeDirs << 8) | (m_dragDirs << 16);
	}
}
