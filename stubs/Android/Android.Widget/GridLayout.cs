// Stand-in for the Android host API (Android.Widget.GridLayout): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget;

public class GridLayout : ViewGroup
{
	public GridLayout(Context context) : base(context) { }
	public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public int ColumnCount { get; set; }
	public int RowCount { get; set; }
}
