// Stand-in for the Android host API (Android.Widget.GridView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace Android.Widget;

public class GridView : AbsListView
{
	public GridView(Context context) : base(context) { }
	public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public GridView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public GridView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
	public int NumColumns { get; set; }
	public int ColumnWidth { get; set; }
	public void SetNumColumns(int numColumns) => NumColumns = numColumns;
}
