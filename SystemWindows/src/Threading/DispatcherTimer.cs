using System;
using System.Threading;
using Renmevik.Common;

namespace System.Windows.Threading
{
	/// <summary>
	/// A timer which raises Tick on a dispatcher's thread every Interval while it is enabled.
	/// </summary>
	public class DispatcherTimer
	{
		#region Constructor
		/// <summary>
		/// Builds a timer which ticks on the application's UI dispatcher.
		/// </summary>
		public DispatcherTimer()
		{
			m_dispatcher = ExtendedDispatcher.Dispatcher;
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs on the dispatcher's thread each time the interval has passed.
		/// </summary>
		public event EventHandler Tick;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the time between two ticks. Changing it restarts the count of a running timer.
		/// </summary>
		public TimeSpan Interval
		{
			get { return m_interval; }
			set
			{
				m_interval = value;
				if (IsEnabled)
					Restart();
			}
		}

		/// <summary>
		/// Gets whether the timer is running.
		/// </summary>
		public bool IsEnabled
		{
			get { return m_timer != null; }
		}

		/// <summary>
		/// Gets or sets a free object attached to the timer.
		/// </summary>
		public object Tag { get; set; }
		#endregion

		#region Public functions
		/// <summary>
		/// Starts the timer; the first tick comes one interval later.
		/// </summary>
		public void Start()
		{
			if (!IsEnabled)
				Restart();
		}

		/// <summary>
		/// Stops the timer; a tick already queued on the dispatcher is dropped.
		/// </summary>
		public void Stop()
		{
			lock (m_lock)
			{
				m_generation++;
				if (m_timer != null)
				{
					m_timer.Dispose();
					m_timer = null;
				}
			}
		}
		#endregion

		#region Private functions
		private void Restart()
		{
			lock (m_lock)
			{
				Stop();
				int generation = m_generation;
				long period = Math.Max(1L, (long)m_interval.TotalMilliseconds);
				m_timer = new Timer(_ => m_dispatcher.BeginInvoke(() => OnTick(generation)), null, period, period);
			}
		}

		private void OnTick(int generation)
		{
			lock (m_lock)
			{
				if (generation != m_generation)
					return;
			}
			EventHandler handler = Tick;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		#endregion

		#region Private attributes
		private readonly Dispatcher m_dispatcher;
		private readonly object m_lock = new object();
		private TimeSpan m_interval;
		private Timer m_timer;
		private int m_generation;
		#endregion
	}
}
