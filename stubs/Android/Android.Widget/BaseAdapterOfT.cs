// Stand-in for the Android host API (Android.Widget.BaseAdapterOfT): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace Android.Widget;

public abstract class BaseAdapter<T> : BaseAdapter
{
	public BaseAdapter() { }
	public BaseAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public abstract T this[int position] { get; }
	public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
}
