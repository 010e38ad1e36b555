// Stand-in for the Android host API (Android.App.Application): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.OS;
using Android.Runtime;
using System.Collections.Generic;
using System;

namespace Android.App;

/// <summary>The app object: made first, OnCreate called by the host; Application.Context is it.</summary>
public class Application : ContextWrapper
{
	static Application s_current;
	public Application() { s_current = this; }
	public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { s_current = this; }
	/// <summary>The running application (the last one made).</summary>
	public static Context Context => s_current;
	/// <summary>The package name the host gives the app.</summary>
	public static string HostPackageName { get; set; } = "com.renmevik.host";
	public override Context ApplicationContext => this;
	public virtual void OnCreate() { }
	public virtual void OnTerminate() { }
	public virtual void OnLowMemory() { }
	public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
	public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (LifecycleCallbacks) LifecycleCallbacks.Add(callback); }
	public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { lock (LifecycleCallbacks) LifecycleCallbacks.Remove(callback); }
	internal List<IActivityLifecycleCallbacks> LifecycleCallbacks { get; } = new List<IActivityLifecycleCallbacks>();
	public interface IActivityLifecycleCallbacks : IJavaObject
	{
		void OnActivityCreated(Activity activity, Bundle savedInstanceState);
		void OnActivityStarted(Activity activity);
		void OnActivityResumed(Activity activity);
		void OnActivityPaused(Activity activity);
		void OnActivityStopped(Activity activity);
		void OnActivitySaveInstanceState(Activity activity, Bundle outState);
		void OnActivityDestroyed(Activity activity);
	}
}
