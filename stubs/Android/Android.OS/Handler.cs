// Stand-in for the Android host API (Android.OS.Handler): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;
using System.Threading;
using System;

namespace Android.OS;

/// <summary>Posts work to a looper's thread, at once or after a delay.</summary>
public class Handler : Java.Lang.Object
{
	readonly Looper m_looper;
	readonly List<(object Key, Action Work)> m_pending = new List<(object, Action)>();
	public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
	public Handler(Looper looper) { m_looper = looper; }
	public Handler(IntPtr handle, JniHandleOwnership transfer) : this() { }
	public Looper Looper => m_looper;
	public bool Post(Action action) => PostDelayed(action, 0);
	public bool Post(Java.Lang.IRunnable r) => PostDelayed(r, 0);
	public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => Schedule(r, r.Run, delayMillis);
	public bool PostDelayed(Action action, long delayMillis) => Schedule(action, action, delayMillis);
	/// <summary>Drops the posts of a runnable that have not run yet.</summary>
	public void RemoveCallbacks(Java.Lang.IRunnable r) => Remove(p => Equals(p.Key, r));
	public void RemoveCallbacks(Action action) => Remove(p => Equals(p.Key, action));
	/// <summary>Drops every post that has not run yet.</summary>
	public void RemoveCallbacksAndMessages(Java.Lang.Object token) => Remove(p => true);
	void Remove(Predicate<(object Key, Action Work)> match) { lock (m_pending) m_pending.RemoveAll(match); }
	bool Schedule(object key, Action work, long delayMillis)
	{
		var entry = (key, work);
		lock (m_pending) m_pending.Add(entry);
		Action run = () =>
		{
			bool due;
			lock (m_pending) due = m_pending.Remove(entry);
			if (due) work();
		};
		if (delayMillis <= 0) m_looper.Enqueue(run);
		else
		{
			Timer timer = null;
			timer = new Timer(_ => { timer.Dispose(); m_looper.Enqueue(run); }, null, delayMillis, Timeout.Infinite);
		}
		return true;
	}
}
