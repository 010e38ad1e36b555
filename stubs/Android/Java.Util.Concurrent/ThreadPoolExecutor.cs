// Stand-in for the Android host API (Java.Util.Concurrent.ThreadPoolExecutor): a plain replacement holding only what the app calls; it does no device work.

using System.Threading;

namespace Java.Util.Concurrent;

/// <summary>Runs submitted work in order on up to MaximumPoolSize threads from its factory.</summary>
public class ThreadPoolExecutor : Java.Lang.Object
{
	readonly LinkedBlockingQueue m_queue;
	readonly IThreadFactory m_factory;
	int m_threads, m_active;
	public ThreadPoolExecutor(int corePoolSize, int maximumPoolSize, long keepAliveTime, TimeUnit unit, LinkedBlockingQueue workQueue, IThreadFactory threadFactory)
	{
		MaximumPoolSize = System.Math.Max(1, maximumPoolSize); m_queue = workQueue; m_factory = threadFactory;
	}
	public int MaximumPoolSize { get; }
	public int ActiveCount { get { lock (m_queue) return m_active; } }
	public int PoolSize { get { lock (m_queue) return m_threads; } }
	public IFuture Submit(Java.Lang.IRunnable task)
	{
		var t = new LinkedBlockingQueue.Task(task);
		lock (m_queue)
		{
			m_queue.Items.Enqueue(t);
			if (m_threads < MaximumPoolSize) { m_threads++; var th = m_factory.NewThread(new Java.Lang.Runnable(Work)); th.Start(); }
		}
		return t;
	}
	void Work()
	{
		while (true)
		{
			LinkedBlockingQueue.Task t;
			lock (m_queue)
			{
				if (m_queue.Items.Count == 0) { m_threads--; return; }
				t = m_queue.Items.Dequeue();
				if (t.IsCancelled) continue;
				m_active++;
			}
			t.Thread = Java.Lang.Thread.CurrentThread();
			try { t.Runnable.Run(); }
			catch (ThreadInterruptedException) { }
			finally { t.IsDone = true; lock (m_queue) m_active--; }
		}
	}
	public void Shutdown() { lock (m_queue) m_queue.Items.Clear(); }
}
