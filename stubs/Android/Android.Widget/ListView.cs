// Stand-in for the Android host API (Android.Widget.ListView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using System;

namespace Android.Widget;

public class ListView : AbsListView
{
	public ListView(Context context) : base(context) { }
	public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public ListView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
}
