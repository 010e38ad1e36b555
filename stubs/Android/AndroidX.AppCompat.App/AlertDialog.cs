// Stand-in for the Android host API (AndroidX.AppCompat.App.AlertDialog): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Content;

namespace AndroidX.AppCompat.App;

/// <summary>The support library's alert dialog: the same as the platform one.</summary>
public class AlertDialog : Android.App.AlertDialog
{
	AlertDialog(Context context) : base(context) { }
	public new class Builder : AlertDialogBuilder<Builder, AlertDialog>
	{
		public Builder(Context context) : base(new AlertDialog(context)) { }
		public Builder(Context context, int themeResId) : this(context) { }
	}
}
