using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// Runs an action on the UI dispatcher at a fixed interval, from construction until Cancel.
	/// </summary>
	public class IntervalDispatcherTimer
	{
		#region Constructor
		/// <summary>
		/// Builds and starts the timer; the first run comes one interval later.
		/// </summary>
		/// <param name="intervalMs">The interval in milliseconds.</param>
		/// <param name="action">The action to run.</param>
		public IntervalDispatcherTimer(long intervalMs, Action action)
		{
			m_action = action;
			long period = System.Math.Max(1L, intervalMs);
			m_timer = new Timer(_ => ExtendedDispatcher.Dispatcher.BeginInvoke(OnTick), null, period, period);
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Stops the timer; a run already queued on the dispatcher is dropped.
		/// </summary>
		public void Cancel()
		{
			lock (m_lock)
			{
				m_cancelled = true;
				m_timer.Dispose();
			}
		}
		#endregion

		#region Private functions
		private void OnTick()
		{
			lock (m_lock)
			{
				if (m_cancelled)
					return;
			}
			m_action();
		}
		#endregion

		#region Private attributes
		private readonly object m_lock = new object();
		private readonly Action m_action;
		private readonly Timer m_timer;
		private bool m_cancelled;
		#endregion
	}
}
