// Stand-in for the Android host API (Android.OS.Looper): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Concurrent;
using System.Threading;
using System;

namespace Android.OS;

/// <summary>A message loop on one thread: posted work runs there in order.</summary>
public sealed class Looper : Java.Lang.Object
{
	static readonly ThreadLocal<Looper> s_current = new ThreadLocal<Looper>();
	static Looper s_main;
	readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
	Action<Action> m_post;
	Looper(System.Threading.Thread thread) { Thread = thread; }
	public System.Threading.Thread Thread { get; private set; }
	public bool IsCurrentThread => System.Threading.Thread.CurrentThread == Thread;
	/// <summary>The UI thread's looper: made on first use, running on its own thread.</summary>
	public static Looper MainLooper
	{
		get
		{
			lock (s_current)
			{
				if (s_main == null)
				{
					var started = new ManualResetEventSlim();
					var t = new System.Threading.Thread(() => { Prepare(); s_main = s_current.Value; started.Set(); Loop(); }) { IsBackground = true, Name = "main" };
					t.Start();
					started.Wait();
				}
				return s_main;
			}
		}
	}
	public static Looper MyLooper() => s_current.Value;
	public static void Prepare()
	{
		if (s_current.Value != null) throw new InvalidOperationException("Only one Looper may be created per thread");
		s_current.Value = new Looper(System.Threading.Thread.CurrentThread);
	}
	/// <summary>Makes the current thread's looper the main one (a host program's UI thread).</summary>
	public static void PrepareMainLooper()
	{
		lock (s_current)
		{
			if (s_main != null) throw new InvalidOperationException("The main Looper has already been prepared.");
			Prepare();
			s_main = s_current.Value;
		}
	}
	/// <summary>
	/// Makes the current thread's looper the main one, its work handed to the host's own loop on that
	/// thread (post). A host's UI thread takes the place of a main looper made on first use before it
	/// (loopers already handed out keep running theirs).
	/// </summary>
	public static void PrepareMainLooper(Action<Action> post)
	{
		lock (s_current)
		{
			Prepare();
			s_main = s_current.Value;
			s_main.m_post = post;
		}
		// As on Android, awaited work and asynchronous completions started on the main thread come back to it.
		SynchronizationContext.SetSynchronizationContext(new MainSynchronizationContext(post));
	}
	sealed class MainSynchronizationContext : SynchronizationContext
	{
		readonly Action<Action> m_post;
		public MainSynchronizationContext(Action<Action> post) { m_post = post; }
		public override void Post(SendOrPostCallback d, object state) => m_post(() => d(state));
		public override SynchronizationContext CreateCopy() => this;
	}
	/// <summary>Runs the current thread's posted work until Quit.</summary>
	public static void Loop()
	{
		var looper = s_current.Value ?? throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
		foreach (var work in looper.m_queue.GetConsumingEnumerable())
			work();
	}
	/// <summary>Runs the work already posted, then returns (for a host driving the UI thread itself).</summary>
	public void RunPending()
	{
		while (m_queue.TryTake(out var work)) work();
	}
	internal void Enqueue(Action work)
	{
		if (m_post != null) m_post(work);
		else if (!m_queue.IsAddingCompleted) m_queue.Add(work);
	}
	public void Quit() => m_queue.CompleteAdding();
	public void QuitSafely() => m_queue.CompleteAdding();
}
