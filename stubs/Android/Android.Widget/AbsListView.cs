// Stand-in for the Android host API (Android.Widget.AbsListView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Widget;

public abstract class AbsListView : AdapterView
{
	protected AbsListView(Context context) : base(context) { }
	protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	protected AbsListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public ChoiceMode ChoiceMode { get; set; }
	readonly HashSet<int> m_checked = new HashSet<int>();
	public int CheckedItemPosition => m_checked.Count == 1 ? m_checked.First() : InvalidPosition;
	public int CheckedItemCount => m_checked.Count;
	public bool IsItemChecked(int position) => m_checked.Contains(position);
	public void ClearChoices() => m_checked.Clear();
	public DescendantFocusability DescendantFocusability { get; set; }
	public bool FastScrollEnabled { get; set; }
	public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
	public event EventHandler<ScrollEventArgs> Scroll;
	public event EventHandler<RecyclerEventArgs> Recycler;
	IOnScrollListener m_scrollListener;
	IMultiChoiceModeListener m_multiChoiceListener;
	public void SetOnScrollListener(IOnScrollListener l) => m_scrollListener = l;
	public void SetMultiChoiceModeListener(IMultiChoiceModeListener l) => m_multiChoiceListener = l;
	public void SetItemChecked(int position, bool value)
	{
		if (!value) { m_checked.Remove(position); return; }
		if (ChoiceMode == ChoiceMode.Single) m_checked.Clear();
		if (ChoiceMode != ChoiceMode.None) m_checked.Add(position);
	}
	public void SmoothScrollToPosition(int position) { }
	public void ReportScrollState(ScrollState state)
	{
		m_scrollListener?.OnScrollStateChanged(this, state);
		ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, state));
	}
	public interface IOnScrollListener : IJavaObject
	{
		void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
		void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState);
	}
	public interface IMultiChoiceModeListener : ActionMode.ICallback
	{
		void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool @checked);
	}
	public interface IRecyclerListener : IJavaObject
	{
		void OnMovedToScrapHeap(View view);
	}
	public class ScrollStateChangedEventArgs : EventArgs
	{
		public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
		public AbsListView View { get; }
		public ScrollState ScrollState { get; }
	}
	public class ScrollEventArgs : EventArgs
	{
		public ScrollEventArgs(AbsListView view, int first, int visible, int total) { View = view; FirstVisibleItem = first; VisibleItemCount = visible; TotalItemCount = total; }
		public AbsListView View { get; }
		public int FirstVisibleItem { get; }
		public int VisibleItemCount { get; }
		public int TotalItemCount { get; }
	}
	public class RecyclerEventArgs : EventArgs
	{
		public RecyclerEventArgs(View view) { View = view; }
		public View View { get; }
	}
}
