// Stand-in for the Android host API (Android.OS.Handler): a plain replacement holding only what the app calls; it does no device work.
using Android.Runtime;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System;

namespace Android.OS;

/// <summary>Posts work to a looper's thread, at once or after a delay.</summary>
public class Handler : Java.Lang.Object
{
	readonly Looper m_looper;
	readonly HashSet<object> m_removed = new HashSet<object>();
	public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
	public Handler(Looper looper) { m_looper = looper; }
	public Handler(IntPtr handle, JniHandleOwnership transfer) : this() { }
	public Looper Looper => m_looper;
	public bool Post(Action action) => PostDelayed(action, 0);
	public bool Post(Java.Lang.IRunnable r) => PostDelayed(r, 0);
	public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => Schedule(r, r.Run, delayMillis);
	public bool PostDelayed(Action action, long delayMillis) => Schedule(action, action, delayMillis);
	public void RemoveCallbacks(Java.Lang.IRunnable r) { lock (m_removed) m_removed.Add(r); }
	public void RemoveCallbacks(Action action) { lock (m_removed) m_removed.Add(action); }
	public void RemoveCallbacksAndMessages(Java.Lang.Object token) { lock (m_removed) m_removed.Add(this); }
	bool Schedule(object key, Action work, long delayMillis)
	{
		lock (m_removed) { m_removed.Remove(key); m_removed.Remove(this); }
		Action run = () => { lock (m_removed) if (m_removed.Contains(key) || m_removed.Contains(this)) return; work(); };
		if (delayMillis <= 0) m_looper.Enqueue(run);
		else
		{
			Timer timer = null;
			timer = new Timer(_ => { timer.Dispose(); m_looper.Enqueue(run); }, null, delayMillis, Timeout.Infinite);
		}
		return true;
	}
}
