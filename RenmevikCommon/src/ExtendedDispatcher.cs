using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// Holds the application's UI dispatcher: the one thread on which views and view models expect
	/// their work and notifications.
	/// </summary>
	public static class ExtendedDispatcher
	{
		/// <summary>
		/// Gets or sets the application's UI dispatcher. A host sets it to the dispatcher of its UI
		/// thread; when none was set, the first read starts a thread of its own which runs the
		/// dispatcher.
		/// </summary>
		public static System.Windows.Threading.Dispatcher Dispatcher
		{
			get
			{
				lock (g_lock)
				{
					if (g_dispatcher == null)
						g_dispatcher = StartDispatcherThread();
					return g_dispatcher;
				}
			}
			set
			{
				lock (g_lock)
					g_dispatcher = value;
			}
		}

		private static System.Windows.Threading.Dispatcher StartDispatcherThread()
		{
			System.Windows.Threading.Dispatcher dispatcher = null;
			using (ManualResetEventSlim started = new ManualResetEventSlim(false))
			{
				Thread thread = new Thread(() =>
				{
					dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
					started.Set();
					dispatcher.Run();
				});
				thread.Name = "UI dispatcher";
				thread.IsBackground = true;
				thread.Start();
				started.Wait();
			}
			return dispatcher;
		}

		private static readonly object g_lock = new object();
		private static System.Windows.Threading.Dispatcher g_dispatcher;
	}
}
