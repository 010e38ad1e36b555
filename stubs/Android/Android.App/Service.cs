// Stand-in for the Android host API (Android.App.Service): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.OS;
using Android.Runtime;
using System;

namespace Android.App;

/// <summary>A background component started by intent; the host calls its life cycle.</summary>
public abstract class Service : ContextWrapper
{
	public Service() { }
	public Service(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Application Application => Android.App.Application.Context as Application;
	public virtual void OnCreate() { }
	public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
	public abstract IBinder OnBind(Intent intent);
	public virtual void OnTaskRemoved(Intent rootIntent) { }
	public virtual void OnDestroy() { }
	public void StopSelf() { }
}
