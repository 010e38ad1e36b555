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
	protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
	{
		switch (attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "choiceMode"))
		{
			case "singleChoice": ChoiceMode = ChoiceMode.Single; break;
			case "multipleChoice": ChoiceMode = ChoiceMode.Multiple; break;
			case "multipleChoiceModal": ChoiceMode = ChoiceMode.MultipleModal; break;
		}
	}
	protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	protected AbsListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public ChoiceMode ChoiceMode { get; set; }
	readonly HashSet<int> m_checked = new HashSet<int>();
	/// <summary>
	/// Android reports a checked position only in single choice mode; here, one checked item in any
	/// mode gives its position.
	/// </summary>
	public int CheckedItemPosition => m_checked.Count == 1 ? m_checked.First() : InvalidPosition;
	public int CheckedItemCount => m_checked.Count;
	public bool IsItemChecked(int position) => m_checked.Contains(position);
	public void ClearChoices() => m_checked.Clear();
	/// <summary>The action mode a checked item started (multipleChoiceModal), until it is finished or nothing is checked.</summary>
	public ActionMode ChoiceActionMode => m_choiceActionMode;

	public DescendantFocusability DescendantFocusability { get; set; }
	public bool FastScrollEnabled { get; set; }
	public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
	public event EventHandler<ScrollEventArgs> Scroll;
	public event EventHandler<RecyclerEventArgs> Recycler;
	IOnScrollListener m_scrollListener;
	IMultiChoiceModeListener m_multiChoiceListener;
	/// <summary>
	/// The listener only hears state changes passed to ReportScrollState and never gets OnScroll,
	/// unlike Android, which calls it when set and while scrolling.
	/// </summary>
	public void SetOnScrollListener(IOnScrollListener l) => m_scrollListener = l;
	public void SetMultiChoiceModeListener(IMultiChoiceModeListener l) => m_multiChoiceListener = l;
	ModalActionMode m_choiceActionMode;
	public void SetItemChecked(int position, bool value)
	{
		// Without a multi-choice listener, checking in multipleChoiceModal just checks the item
		// here, unlike Android, which throws IllegalStateException.
		if (ChoiceMode == ChoiceMode.MultipleModal && value && m_choiceActionMode == null && m_multiChoiceListener != null)
		{
			// As Android: checking an item starts the list's action mode.
			var mode = new ModalActionMode(this);
			if (!m_multiChoiceListener.OnCreateActionMode(mode, mode.Menu)) return;
			m_multiChoiceListener.OnPrepareActionMode(mode, mode.Menu);
			m_choiceActionMode = mode;
		}
		bool was = m_checked.Contains(position);
		if (!value) m_checked.Remove(position);
		else
		{
			if (ChoiceMode == ChoiceMode.Single) m_checked.Clear();
			if (ChoiceMode != ChoiceMode.None) m_checked.Add(position);
		}
		if (m_choiceActionMode != null && was != value)
		{
			m_multiChoiceListener.OnItemCheckedStateChanged(m_choiceActionMode, position, GetItemIdAtPosition(position), value);
			// The mode ends when nothing is checked any more.
			if (m_checked.Count == 0) m_choiceActionMode.Finish();
		}
	}
	/// <summary>A tap while the list's action mode is on toggles the item, as Android.</summary>
	public override bool PerformItemClick(View view, int position, long id)
	{
		if (m_choiceActionMode != null) { SetItemChecked(position, !IsItemChecked(position)); return true; }
		// In single or multiple choice mode a tap does not check the item here, unlike Android,
		// which checks or toggles it before raising the click.
		return base.PerformItemClick(view, position, id);
	}
	/// <summary>A long press checks the item in multipleChoiceModal (starting the action mode), as Android.</summary>
	public bool PerformLongPress(View view, int position, long id)
	{
		if (ChoiceMode == ChoiceMode.MultipleModal) { if (m_choiceActionMode == null) SetItemChecked(position, true); return true; }
		return PerformItemLongClick(view, position, id);
	}
	/// <summary>The list's action mode: its menu and title; an item picked goes to the listener, Finish ends it.</summary>
	public sealed class ModalActionMode : ActionMode
	{
		readonly AbsListView m_list;
		public ModalActionMode(AbsListView list) { m_list = list; Menu = new Android.Views.Menu(list.Context); }
		public override IMenu Menu { get; }
		public override string Title { get; set; }
		public bool ClickItem(IMenuItem item) => m_list.m_multiChoiceListener != null && m_list.m_multiChoiceListener.OnActionItemClicked(this, item);
		public override void Finish()
		{
			if (m_list.m_choiceActionMode != this) return;
			m_list.m_choiceActionMode = null;
			m_list.m_multiChoiceListener?.OnDestroyActionMode(this);
			m_list.m_checked.Clear();
		}
	}
	/// <summary>
	/// The empty body leaves the list as it is, unlike Android, which scrolls to the position.
	/// </summary>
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
