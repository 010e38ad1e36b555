// Stand-in for the Android host API (Java.Util.Concurrent.LinkedBlockingQueue): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Java.Util.Concurrent;

/// <summary>A queue of work for an executor.</summary>
public class LinkedBlockingQueue : Java.Lang.Object
{
	internal readonly Queue<Task> Items = new Queue<Task>();
	internal sealed class Task : Java.Lang.Object, IFuture
	{
		public Task(Java.Lang.IRunnable r) { Runnable = r; }
		public Java.Lang.IRunnable Runnable { get; }
		public Java.Lang.Thread Thread { get; set; }
		public bool IsCancelled { get; private set; }
		public bool IsDone { get; set; }
		public bool Cancel(bool mayInterruptIfRunning)
		{
			if (IsDone) return false;
			IsCancelled = true;
			if (mayInterruptIfRunning) Thread?.Interrupt();
			return true;
		}
	}
}
