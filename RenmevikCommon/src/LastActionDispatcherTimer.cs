using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// Runs only the last of a burst of requests: each TimedInvoke replaces the action still waiting
	/// and restarts the delay, and the action runs on the UI dispatcher once the delay passes
	/// without a newer request.
	/// </summary>
	public class LastActionDispatcherTimer
	{
		#region Public functions
		/// <summary>
		/// Schedules an action to run on the UI dispatcher after a delay, dropping the one still
		/// waiting.
		/// </summary>
		/// <param name="delayMs">The delay in milliseconds.</param>
		/// <param name="action">The action to run.</param>
		public void TimedInvoke(long delayMs, Action action)
		{
			lock (m_lock)
			{
				CancelTimer();
				int generation = m_generation;
				m_timer = new Timer(_ => ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
				{
					lock (m_lock)
					{
						if (generation != m_generation)
							return;
						CancelTimer();
					}
					action();
				}), null, System.Math.Max(0L, delayMs), Timeout.Infinite);
			}
		}

		/// <summary>
		/// Drops the action still waiting, if any.
		/// </summary>
		public void Cancel()
		{
			lock (m_lock)
				CancelTimer();
		}
		#endregion

		#region Private functions
		private void CancelTimer()
		{
			m_generation++;
			if (m_timer != null)
			{
				m_timer.Dispose();
				m_timer = null;
			}
		}
		#endregion

		#region Private attributes
		private readonly object m_lock = new object();
		private Timer m_timer;
		private int m_generation;
		#endregion
	}
}
