// Stand-in for the Android host API (Android.Views.ContextThemeWrapper): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using System;

namespace Android.Views;

public class ContextThemeWrapper : ContextWrapper
{
	public ContextThemeWrapper() { }
	public ContextThemeWrapper(Context context, int themeResId) : base(context) { }
	public ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public virtual void SetTheme(int resid) { }
}
