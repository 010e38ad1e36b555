// Stand-in for the Android host API (AndroidX.Fragment.App.Fragment): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System;

namespace AndroidX.Fragment.App;

/// <summary>A piece of a screen with its own life cycle and view, following its activity's.</summary>
public class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
{
	int m_state;
	FragmentManager m_child;
	public Fragment() { }
	public Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Fragment(int contentLayoutId) { m_contentLayoutId = contentLayoutId; }
	readonly int m_contentLayoutId;
	public FragmentActivity Activity => FragmentManager?.Activity as FragmentActivity;
	public Context Context => FragmentManager?.Activity;
	public View View { get; private set; }
	public Bundle Arguments { get; set; }
	public string Tag { get; internal set; }
	public int Id { get; internal set; }
	internal int ContainerId { get; set; }
	public FragmentManager FragmentManager { get; internal set; }
	public FragmentManager ParentFragmentManager => FragmentManager;
	public FragmentManager ChildFragmentManager => m_child ??= new FragmentManager(FragmentManager?.Activity, this);
	public Fragment ParentFragment => FragmentManager?.Parent;
	public bool IsAdded => FragmentManager != null && m_state > FragmentManager.None;
	public bool IsDetached => FragmentManager == null;
	public bool IsResumed => m_state == FragmentManager.Resumed;
	public bool IsVisible => IsAdded && !IsHidden && View != null;
	public bool IsHidden { get; internal set; }
	public bool IsRemoving { get; private set; }
	public bool RetainInstance { get; set; }
	public bool HasOptionsMenu { get; set; }
	public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
	public AndroidX.Lifecycle.Lifecycle Lifecycle { get; } = new AndroidX.Lifecycle.Lifecycle();
	public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
	public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;
	public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");
	public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to a context.");
	public View RequireView() => View ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " did not return a View from onCreateView()");
	public string GetString(int resId) => Resources.GetString(resId);
	public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);
	public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);
	public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityForResult(intent, requestCode);
	/// <summary>
	/// Does nothing in this stub, so OnRequestPermissionsResult is never reached from here, unlike
	/// AndroidX, which asks the user and then calls it with the results.
	/// </summary>
	public void RequestPermissions(string[] permissions, int requestCode) { }
	public virtual void OnAttach(Context context) { }
	public virtual void OnCreate(Bundle savedInstanceState) { }
	public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => m_contentLayoutId == 0 ? null : inflater.Inflate(m_contentLayoutId, container, false);
	public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
	public virtual void OnActivityCreated(Bundle savedInstanceState) { }
	public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
	public virtual void OnStart() { }
	public virtual void OnResume() { }
	public virtual void OnPause() { }
	public virtual void OnStop() { }
	public virtual void OnDestroyView() { }
	public virtual void OnDestroy() { }
	public virtual void OnDetach() { }
	public virtual void OnSaveInstanceState(Bundle outState) { }
	public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
	public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
	public virtual void OnOptionsMenuClosed(IMenu menu) { }
	public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
	public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
	public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
	public virtual void OnHiddenChanged(bool hidden) { }
	/// <summary>Creates the fragment's view (and its dialog, for a dialog fragment).</summary>
	internal virtual void CreateView()
	{
		var container = FragmentManager.Container(ContainerId);
		View = OnCreateView(LayoutInflater.From(Context), container, null);
		if (View != null)
		{
			container?.AddView(View);
			OnViewCreated(View, null);
		}
	}
	internal virtual void DestroyView()
	{
		if (View?.Parent is ViewGroup parent) parent.RemoveView(View);
		View = null;
	}
	internal void MoveTo(int state)
	{
		while (m_state < state)
		{
			switch (++m_state)
			{
				case FragmentManager.Created:
					// Attach, create, view creation and restore all run in this one step with a
					// null bundle, whereas AndroidX spreads them over its states and passes any
					// saved state.
					OnAttach(Context); OnCreate(null); CreateView(); OnActivityCreated(null); OnViewStateRestored(null);
					Lifecycle.Set(AndroidX.Lifecycle.Lifecycle.State.Created);
					break;
				case FragmentManager.Started: OnStart(); Lifecycle.Set(AndroidX.Lifecycle.Lifecycle.State.Started); break;
				case FragmentManager.Resumed: OnResume(); Lifecycle.Set(AndroidX.Lifecycle.Lifecycle.State.Resumed); break;
			}
			m_child?.MoveTo(m_state);
		}
		while (m_state > state)
		{
			m_child?.MoveTo(m_state - 1);
			switch (m_state--)
			{
				case FragmentManager.Resumed: OnPause(); Lifecycle.Set(AndroidX.Lifecycle.Lifecycle.State.Started); break;
				case FragmentManager.Started: OnStop(); Lifecycle.Set(AndroidX.Lifecycle.Lifecycle.State.Created); break;
				case FragmentManager.Created:
					// Teardown runs in one step once the fragment drops below Created, whereas
					// AndroidX destroys the view and the fragment at separate stages.
					OnDestroyView(); DestroyView(); OnDestroy(); OnDetach();
					Lifecycle.Set(AndroidX.Lifecycle.Lifecycle.State.Destroyed);
					break;
			}
		}
	}
	internal void Removed() { IsRemoving = true; FragmentManager = null; }
}
