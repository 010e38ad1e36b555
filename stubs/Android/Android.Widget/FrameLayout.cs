// Stand-in for the Android host API (Android.Widget.FrameLayout): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace Android.Widget;

public class FrameLayout : ViewGroup
{
	public FrameLayout(Context context) : base(context) { }
	public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public FrameLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
	protected override (int Left, int Top) ChildPosition(View child, int width, int height, ref int x, ref int y)
	{
		var gravity = (child.LayoutParameters as LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
		// Only right and bottom gravity move a child here; centering and margins are ignored,
		// unlike Android.
		return ((gravity & GravityFlags.Right) == GravityFlags.Right ? width - child.MeasuredWidth : 0, (gravity & GravityFlags.Bottom) == GravityFlags.Bottom ? height - child.MeasuredHeight : 0);
	}
	public new class LayoutParams : MarginLayoutParams
	{
		public LayoutParams(int width, int height) : base(width, height) { }
		public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
		public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
		public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
		public GravityFlags Gravity { get; set; }
	}
}
