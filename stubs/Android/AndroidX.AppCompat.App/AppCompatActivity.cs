// Stand-in for the Android host API (AndroidX.AppCompat.App.AppCompatActivity): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System;

namespace AndroidX.AppCompat.App;

/// <summary>An activity with a support action bar (its toolbar).</summary>
public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
{
	public AppCompatActivity() { }
	public AppCompatActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public ActionBar SupportActionBar { get; private set; } = new ActionBar(null);
	public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar(toolbar);
	public virtual bool OnSupportNavigateUp() { OnBackPressed(); return true; }
	/// <summary>As AppCompat's, back collapses an expanded action view of the action bar before it goes back.</summary>
	public override void OnBackPressed() { if (!SupportActionBar.CollapseActionView()) base.OnBackPressed(); }
	/// <summary>Starts a contextual action mode, kept until it is finished.</summary>
	public AndroidX.AppCompat.View.ActionMode StartSupportActionMode(AndroidX.AppCompat.View.ActionMode.ICallback callback)
	{
		var mode = new AndroidX.AppCompat.View.HostActionMode(this, callback);
		if (!callback.OnCreateActionMode(mode, mode.Menu)) return null;
		callback.OnPrepareActionMode(mode, mode.Menu);
		return mode;
	}
}
