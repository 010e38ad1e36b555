// Stand-in for the Android host API (AndroidX.AppCompat.App.AppCompatDialog): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Content;

namespace AndroidX.AppCompat.App;

public class AppCompatDialog : Dialog
{
	public AppCompatDialog(Context context) : base(context) { }
	public AppCompatDialog(Context context, int theme) : base(context) { }
}
