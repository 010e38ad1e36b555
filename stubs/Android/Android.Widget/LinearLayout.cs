// Stand-in for the Android host API (Android.Widget.LinearLayout): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace Android.Widget;

public class LinearLayout : ViewGroup
{
	public LinearLayout(Context context) : base(context) { }
	public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal; }
	public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public LinearLayout(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Orientation Orientation { get; set; }
	public GravityFlags Gravity { get; set; }
	public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
	protected override (int Left, int Top) ChildPosition(View child, int width, int height, ref int x, ref int y)
	{
		var position = (x, y);
		// Children are stacked by measured size alone, with weight, gravity and margins ignored,
		// unlike Android.
		if (Orientation == Orientation.Vertical) y += child.MeasuredHeight; else x += child.MeasuredWidth;
		return position;
	}
	public void SetHorizontalGravity(GravityFlags horizontalGravity) => Gravity = (Gravity & ~GravityFlags.FillHorizontal) | horizontalGravity;
	public new class LayoutParams : MarginLayoutParams
	{
		public LayoutParams(int width, int height) : base(width, height) { }
		public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
		public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
		public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
		public float Weight { get; set; }
		public GravityFlags Gravity { get; set; }
	}
}
