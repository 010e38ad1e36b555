// Stand-in for the Android host API (Android.Views.ViewGroup): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Android.Views;

/// <summary>A view holding child views.</summary>
public class ViewGroup : View, IViewParent
{
	readonly List<View> m_children = new List<View>();
	public ViewGroup(Context context) : base(context) { }
	public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public ViewGroup(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	IViewParent IViewParent.Parent => Parent;
	public int ChildCount => m_children.Count;
	public View GetChildAt(int index) => index >= 0 && index < m_children.Count ? m_children[index] : null;
	public int IndexOfChild(View child) => m_children.IndexOf(child);
	public IReadOnlyList<View> Children => m_children;
	public virtual void AddView(View child) => AddView(child, -1);
	public virtual void AddView(View child, int index)
	{
		if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
		// An index past the end appends the child here, unlike Android, which throws
		// IndexOutOfBoundsException for an index greater than the child count.
		if (index < 0 || index > m_children.Count) m_children.Add(child); else m_children.Insert(index, child);
		child.Parent = this;
		child.Attached(true);
		OnViewAdded(child);
		RequestLayout();
	}
	public virtual void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child); }
	public virtual void AddView(View child, int index, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, index); }
	public virtual void AddView(View child, int width, int height) => AddView(child, new LayoutParams(width, height));
	public virtual void RemoveView(View view) { if (m_children.Remove(view)) Detach(view); }
	public virtual void RemoveViewAt(int index) { var v = m_children[index]; m_children.RemoveAt(index); Detach(v); }
	public virtual void RemoveAllViews() { var l = m_children.ToList(); m_children.Clear(); foreach (var v in l) Detach(v); }
	void Detach(View v) { v.Parent = null; v.Attached(false); OnViewRemoved(v); RequestLayout(); }
	public virtual void OnViewAdded(View child) { }
	public virtual void OnViewRemoved(View child) { }
	internal override View FindViewTraversal(int id)
	{
		if (Id == id) return this;
		foreach (var c in m_children) { var v = c.FindViewTraversal(id); if (v != null) return v; }
		return null;
	}
	public override View FindFocus() => HasFocus ? this : m_children.Select(c => c.FindFocus()).FirstOrDefault(v => v != null);
	/// <summary>
	/// Touch events never reach the children here, unlike Android, which dispatches them to the
	/// child under the touch point before falling back to this view.
	/// </summary>
	public override bool DispatchTouchEvent(MotionEvent e) => OnInterceptTouchEvent(e) ? OnTouchEvent(e) : base.DispatchTouchEvent(e);
	public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
	/// <summary>Its own size as the spec gives it, then each shown child's from its layout parameters (match_parent: the group's size; wrap_content: at most it).</summary>
	protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
	{
		base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		foreach (var c in m_children.ToList())
			if (c.Visibility != ViewStates.Gone) c.Measure(ChildMeasureSpec(c.LayoutParameters?.Width, MeasuredWidth), ChildMeasureSpec(c.LayoutParameters?.Height, MeasuredHeight));
	}
	/// <summary>
	/// Padding and margins are not subtracted here, unlike Android's getChildMeasureSpec, and
	/// wrap_content is always AT_MOST even when the parent is unspecified.
	/// </summary>
	static int ChildMeasureSpec(int? size, int parentSize) =>
		size >= 0 ? MeasureSpec.MakeMeasureSpec(size.Value, MeasureSpecMode.Exactly)
		: MeasureSpec.MakeMeasureSpec(parentSize, size == LayoutParams.MatchParent ? MeasureSpecMode.Exactly : MeasureSpecMode.AtMost);
	/// <summary>Each shown child at its measured size, placed by ChildPosition.</summary>
	protected override void OnLayout(bool changed, int l, int t, int r, int b)
	{
		int x = 0, y = 0;
		foreach (var c in m_children.ToList())
		{
			if (c.Visibility == ViewStates.Gone) continue;
			var (cl, ct) = ChildPosition(c, r - l, b - t, ref x, ref y);
			c.Layout(cl, ct, cl + c.MeasuredWidth, ct + c.MeasuredHeight);
		}
	}
	/// <summary>Where a child goes: at the top left (a LinearLayout stacks them, a FrameLayout follows their gravity).</summary>
	protected virtual (int Left, int Top) ChildPosition(View child, int width, int height, ref int x, ref int y) => (0, 0);
	/// <summary>The layout parameters of this group's kind for a child's layout attributes (the inflater's call).</summary>
	public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
	public class LayoutParams : Java.Lang.Object
	{
		public const int MatchParent = -1;
		public const int FillParent = -1;
		public const int WrapContent = -2;
		public LayoutParams(int width, int height) { Width = width; Height = height; }
		public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
		public LayoutParams(Context c, IAttributeSet attrs) { Width = Size(c, attrs, "layout_width"); Height = Size(c, attrs, "layout_height"); }
		/// <summary>A layout size attribute in pixels: match_parent / fill_parent, wrap_content, a dimension resource or a number with its unit (dp, dip, sp scaled by the density); wrap_content when absent.</summary>
		static int Size(Context c, IAttributeSet attrs, string name)
		{
			var text = attrs?.GetAttributeValue(Android.Util.AttributeSet.AndroidNamespace, name)?.Trim();
			switch (text)
			{
				// A missing layout_width or layout_height gives wrap_content here, unlike Android,
				// which throws when either attribute is absent.
				case null: case "wrap_content": return WrapContent;
				case "match_parent": case "fill_parent": return MatchParent;
			}
			var res = c?.Resources ?? Android.Content.Res.Resources.System;
			if (text.StartsWith("@")) return res.GetDimensionPixelSize(attrs.GetAttributeResourceValue(Android.Util.AttributeSet.AndroidNamespace, name, 0));
			int unit = text.IndexOfAny("abcdefghijklmnopqrstuvwxyz".ToCharArray());
			float v = float.Parse(unit < 0 ? text : text.Substring(0, unit), System.Globalization.CultureInfo.InvariantCulture);
			// Only dp, dip and sp are scaled, and sp uses the density without font scaling, unlike
			// Android; pt, in and mm are taken as raw pixels.
			return (int)System.Math.Round(unit >= 0 && (text.EndsWith("dp") || text.EndsWith("dip") || text.EndsWith("sp")) ? v * res.DisplayMetrics.Density : v);
		}
		public int Width { get; set; }
		public int Height { get; set; }
	}
	public class MarginLayoutParams : LayoutParams
	{
		public MarginLayoutParams(int width, int height) : base(width, height) { }
		public MarginLayoutParams(LayoutParams source) : base(source) { }
		/// <summary>
		/// Margin attributes such as layout_margin are not read here, unlike Android, so margins
		/// stay zero unless SetMargins is called.
		/// </summary>
		public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
		public int LeftMargin { get; set; }
		public int TopMargin { get; set; }
		public int RightMargin { get; set; }
		public int BottomMargin { get; set; }
		public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
	}
}
