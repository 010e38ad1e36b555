// Stand-in for the Android host API (Java.Lang.Thread): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Lang;

/// <summary>A host thread: a managed thread running a runnable.</summary>
public class Thread : Object, IRunnable
{
	readonly System.Threading.Thread m_thread;
	readonly Action m_action;
	public Thread() : this((Action)null) { }
	public Thread(Action action) { m_action = action; m_thread = new System.Threading.Thread(() => Run()) { IsBackground = true }; }
	public Thread(IRunnable runnable) : this(runnable.Run) { }
	public Thread(IRunnable runnable, string threadName) : this(runnable.Run) { Name = threadName; }
	Thread(System.Threading.Thread current) { m_thread = current; }
	[ThreadStatic] static Thread t_current;
	public static Thread CurrentThread() => t_current ??= new Thread(System.Threading.Thread.CurrentThread);
	public string Name { get => m_thread.Name; set => m_thread.Name = value; }
	public virtual void Run() => m_action?.Invoke();
	public void Start() => m_thread.Start();
	public void Join() => m_thread.Join();
	public void Join(long millis) => m_thread.Join((int)millis);
	public void Interrupt() { m_interrupted = true; m_thread.Interrupt(); }
	volatile bool m_interrupted;
	public bool IsInterrupted => m_interrupted;
	public bool IsAlive => m_thread.IsAlive;
	public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
}
