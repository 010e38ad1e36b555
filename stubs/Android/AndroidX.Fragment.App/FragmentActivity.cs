// Stand-in for the Android host API (AndroidX.Fragment.App.FragmentActivity): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System;

namespace AndroidX.Fragment.App;

/// <summary>An activity hosting fragments: its life cycle moves its fragments along.</summary>
public class FragmentActivity : Activity
{
	public FragmentActivity() { SupportFragmentManager = new FragmentManager(this, null); }
	public FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { SupportFragmentManager = new FragmentManager(this, null); }
	public FragmentManager SupportFragmentManager { get; }
	protected override void OnCreate(Bundle savedInstanceState) { base.OnCreate(savedInstanceState); SupportFragmentManager.MoveTo(FragmentManager.Created); }
	protected override void OnStart() { base.OnStart(); SupportFragmentManager.MoveTo(FragmentManager.Started); }
	protected override void OnResume() { base.OnResume(); SupportFragmentManager.MoveTo(FragmentManager.Resumed); }
	protected override void OnPause() { SupportFragmentManager.MoveTo(FragmentManager.Started); base.OnPause(); }
	protected override void OnStop() { SupportFragmentManager.MoveTo(FragmentManager.Created); base.OnStop(); }
	protected override void OnDestroy() { SupportFragmentManager.MoveTo(FragmentManager.None); base.OnDestroy(); }
	public override bool OnCreateOptionsMenu(IMenu menu) { SupportFragmentManager.CreateOptionsMenu(menu, MenuInflater); return base.OnCreateOptionsMenu(menu); }
	public override bool OnOptionsItemSelected(IMenuItem item) => SupportFragmentManager.OptionsItemSelected(item) || base.OnOptionsItemSelected(item);
	public override void OnBackPressed() { if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed(); }
}
