// Stand-in for the Android host API (Android.App.Activity): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System;

namespace Android.App;

/// <summary>
/// A screen: its life cycle is driven by the host (Perform*), its content view is inflated from a
/// layout; what it starts is recorded on Context.Started, the result it sets is kept for its caller.
/// </summary>
public class Activity : ContextThemeWrapper
{
	View m_content;
	string m_title;
	public Activity() { }
	public Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Intent Intent { get; set; } = new Intent();
	public Application Application => Android.App.Application.Context as Application;
	public override Context ApplicationContext => Android.App.Application.Context;
	/// <summary>Where the activity's life cycle is: Created, Started, Resumed, ... (set by Perform*).</summary>
	public string State { get; private set; } = "Initialized";
	public bool IsFinishing { get; private set; }
	public bool IsDestroyed { get; private set; }
	public bool IsChangingConfigurations => false;
	public Result ResultCode { get; private set; } = Result.Canceled;
	public Intent ResultData { get; private set; }
	public Window Window { get; } = new Window();
	public IWindowManager WindowManager { get; } = new WindowManagerImpl();
	public View CurrentFocus => m_content?.FindFocus();
	public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
	public virtual MenuInflater MenuInflater => new MenuInflater(this);
	public virtual string Title { get => m_title; set => m_title = value; }
	public ComponentName ComponentName => new ComponentName(this, GetType());
	public ComponentName CallingActivity => Intent?.Sender is Activity a ? a.ComponentName : null;
	/// <summary>The root of the content view.</summary>
	public View ContentView => m_content;
	/// <summary>The options menu built by OnCreateOptionsMenu, once the host asked for it.</summary>
	public IMenu OptionsMenu { get; private set; }
	public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
	public virtual void SetContentView(View view) { m_content = view; OnContentChanged(); }
	public virtual void OnContentChanged() { }
	public T FindViewById<T>(int id) where T : View => m_content?.FindViewById<T>(id);
	public View FindViewById(int id) => m_content?.FindViewById(id);
	public void RunOnUiThread(Action action)
	{
		if (Looper.MainLooper.IsCurrentThread) action(); else new Handler(Looper.MainLooper).Post(action);
	}
	public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);
	public virtual void StartActivityForResult(Intent intent, int requestCode) => Record(intent, requestCode, this);
	public virtual void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);
	public void SetResult(Result resultCode) { ResultCode = resultCode; }
	public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
	/// <summary>Marks the activity finishing; the host removes it from its stack.</summary>
	public virtual void Finish() { IsFinishing = true; Finished?.Invoke(this, EventArgs.Empty); }
	/// <summary>As on Android, finishes this activity and the ones below it in its task (the host's stack).</summary>
	public virtual void FinishAffinity() { FinishesTask = true; Finish(); }
	/// <summary>Set by FinishAffinity: the host finishes the activities below it too.</summary>
	public bool FinishesTask { get; private set; }
	public virtual void FinishAndRemoveTask() => Finish();
	/// <summary>Raised by Finish (for the host).</summary>
	public event EventHandler Finished;
	public void InvalidateOptionsMenu() { if (OptionsMenu != null) { OptionsMenu.Clear(); OnCreateOptionsMenu(OptionsMenu); OnPrepareOptionsMenu(OptionsMenu); } }
	public void RequestPermissions(string[] permissions, int requestCode) { }
	public void Recreate() { }
	public bool ShouldShowRequestPermissionRationale(string permission) => false;
	public virtual void OnBackPressed() => Finish();
	public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
	public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
	public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
	public virtual void OnOptionsMenuClosed(IMenu menu) { }
	public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
	public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
	public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
	public virtual void OnWindowFocusChanged(bool hasFocus) { }
	public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
	public virtual bool DispatchTouchEvent(MotionEvent ev) => m_content?.DispatchTouchEvent(ev) ?? false;
	// As on Android, the base methods (super.onCreate, ...) tell the application's life cycle callbacks.
	protected virtual void OnCreate(Bundle savedInstanceState) { Each(c => c.OnActivityCreated(this, savedInstanceState)); }
	protected virtual void OnStart() { Each(c => c.OnActivityStarted(this)); }
	protected virtual void OnRestart() { }
	protected virtual void OnResume() { Each(c => c.OnActivityResumed(this)); }
	protected virtual void OnPostResume() { }
	protected virtual void OnPause() { Each(c => c.OnActivityPaused(this)); }
	protected virtual void OnStop() { Each(c => c.OnActivityStopped(this)); }
	protected virtual void OnDestroy() { Each(c => c.OnActivityDestroyed(this)); }
	protected virtual void OnNewIntent(Intent intent) { }
	protected virtual void OnSaveInstanceState(Bundle outState) { Each(c => c.OnActivitySaveInstanceState(this, outState)); }
	protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
	protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
	void Each(Action<Application.IActivityLifecycleCallbacks> a)
	{
		var app = Application;
		if (app == null) return;
		Application.IActivityLifecycleCallbacks[] l;
		lock (app.LifecycleCallbacks) l = app.LifecycleCallbacks.ToArray();
		foreach (var c in l) a(c);
	}
	// The host drives the life cycle through these.
	public void PerformCreate(Bundle savedInstanceState)
	{
		OnCreate(savedInstanceState); State = "Created";
		if (savedInstanceState != null) OnRestoreInstanceState(savedInstanceState);
	}
	public void PerformStart() { OnStart(); State = "Started"; }
	public void PerformRestart() { OnRestart(); PerformStart(); }
	public void PerformResume() { OnResume(); OnPostResume(); State = "Resumed"; if (m_content != null) { m_content.WindowShown = true; m_content.LayoutWindow(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels); } AndroidX.Lifecycle.ProcessLifecycleOwner.ActivityResumed(); }
	public void PerformPause() { OnPause(); State = "Paused"; AndroidX.Lifecycle.ProcessLifecycleOwner.ActivityPaused(); }
	public void PerformStop() { OnStop(); State = "Stopped"; if (m_content != null) m_content.WindowShown = false; }
	public void PerformDestroy() { OnDestroy(); State = "Destroyed"; IsDestroyed = true; Dialog.HideDialogsOf(this); }
	public void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);
	public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
	public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	/// <summary>Builds the options menu (OnCreateOptionsMenu, OnPrepareOptionsMenu) for the host to show.</summary>
	public IMenu PerformCreateOptionsMenu()
	{
		OptionsMenu = new Menu(this);
		OnCreateOptionsMenu(OptionsMenu);
		OnPrepareOptionsMenu(OptionsMenu);
		return OptionsMenu;
	}
	/// <summary>Picks a menu item; as on Android, an item whose action view collapses also expands it.</summary>
	public bool PerformOptionsItemSelected(IMenuItem item)
	{
		bool handled = OnOptionsItemSelected(item);
		if (item is MenuItem menuItem && menuItem.ShowAsAction.HasFlag(ShowAsAction.CollapseActionView))
			handled |= item.ExpandActionView();
		return handled;
	}
}
