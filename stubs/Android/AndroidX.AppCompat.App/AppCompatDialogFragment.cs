// Stand-in for the Android host API (AndroidX.AppCompat.App.AppCompatDialogFragment): a plain replacement holding only what the app calls; it does no device work.
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using System;

namespace AndroidX.AppCompat.App;

public class AppCompatDialogFragment : AndroidX.Fragment.App.DialogFragment
{
	public AppCompatDialogFragment() { }
	public AppCompatDialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public AppCompatDialogFragment(int contentLayoutId) : base(contentLayoutId) { }
	public override Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(Context);
}
