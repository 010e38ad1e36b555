// Stand-in for the Android host API (AndroidX.AppCompat.App.AppCompatDialogFragment): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.OS;
using Android.Runtime;
using System;

namespace AndroidX.AppCompat.App;

public class AppCompatDialogFragment : AndroidX.Fragment.App.DialogFragment
{
	public AppCompatDialogFragment() { }
	public AppCompatDialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public AppCompatDialogFragment(int contentLayoutId) : base(contentLayoutId) { }
	public override Dialog OnCreateDialog(Bundle savedInstanceState) => new AppCompatDialog(Context);
}
