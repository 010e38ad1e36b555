using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace System.Windows.Threading
{
	/// <summary>
	/// Runs work items one after another on the single thread it belongs to. Work posted from any
	/// thread (BeginInvoke, Invoke, TimedInvoke) waits in a queue until that thread runs it from Run.
	/// </summary>
	public sealed class Dispatcher
	{
		#region Constructor
		private Dispatcher(Thread thread)
		{
			m_thread = thread;
		}
		#endregion

		#region Static properties
		/// <summary>
		/// Gets the dispatcher of the calling thread, creating it when the thread has none yet. Its
		/// work runs once the thread calls Run.
		/// </summary>
		public static Dispatcher CurrentDispatcher
		{
			get
			{
				if (t_current == null)
					t_current = new Dispatcher(Thread.CurrentThread);
				return t_current;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the thread on which the work of this dispatcher runs.
		/// </summary>
		public Thread Thread
		{
			get { return m_thread; }
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Tells whether the calling thread is the dispatcher's thread.
		/// </summary>
		public bool CheckAccess()
		{
			return Thread.CurrentThread == m_thread;
		}

		/// <summary>
		/// Queues an action to run on the dispatcher's thread and returns at once.
		/// </summary>
		public void BeginInvoke(Action action)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			lock (m_queue)
			{
				m_queue.Enqueue(action);
				Monitor.PulseAll(m_queue);
			}
		}

		/// <summary>
		/// Runs an action on the dispatcher's thread and waits for it to finish. Called on that
		/// thread, the action runs at once. An exception thrown by the action is thrown again here.
		/// </summary>
		public void Invoke(Action action)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			if (CheckAccess())
			{
				action();
				return;
			}
			Exception error = null;
			using (ManualResetEventSlim done = new ManualResetEventSlim(false))
			{
				BeginInvoke(() =>
				{
					try { action(); }
					catch (Exception ex) { error = ex; }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				throw new TargetInvocationException(error);
		}

		/// <summary>
		/// Queues an action to run on the dispatcher's thread once a delay has passed.
		/// </summary>
		/// <param name="delayMs">The delay in milliseconds.</param>
		/// <param name="action">The action to run.</param>
		public void TimedInvoke(long delayMs, Action action)
		{
			if (action == null)
				throw new ArgumentNullException("action");
			Timer timer = null;
			timer = new Timer(_ =>
			{
				lock (m_timers)
					m_timers.Remove(timer);
				timer.Dispose();
				BeginInvoke(action);
			});
			// The timer is kept referenced until it fires, so it is not collected before.
			lock (m_timers)
				m_timers.Add(timer);
			timer.Change(Math.Max(0L, delayMs), Timeout.Infinite);
		}

		/// <summary>
		/// Runs the queued work on the calling thread, which must be the dispatcher's thread, until
		/// InvokeShutdown is called. An exception thrown by a work item ends the loop and is thrown
		/// to the caller.
		/// </summary>
		public void Run()
		{
			if (!CheckAccess())
				throw new InvalidOperationException("Run must be called on the dispatcher's thread.");
			while (true)
			{
				Action action;
				lock (m_queue)
				{
					while (m_queue.Count == 0 && !m_shutdown)
						Monitor.Wait(m_queue);
					if (m_shutdown)
						return;
					action = m_queue.Dequeue();
				}
				action();
			}
		}

		/// <summary>
		/// Ends the Run loop; work still queued is dropped.
		/// </summary>
		public void InvokeShutdown()
		{
			lock (m_queue)
			{
				m_shutdown = true;
				m_queue.Clear();
				Monitor.PulseAll(m_queue);
			}
		}
		#endregion

		#region Private attributes
		[ThreadStatic]
		private static Dispatcher t_current;

		private readonly Thread m_thread;
		private readonly Queue<Action> m_queue = new Queue<Action>();
		private readonly HashSet<Timer> m_timers = new HashSet<Timer>();
		private bool m_shutdown;
		#endregion
	}
}
