/*
 * Coordinates a group of worker threads through one shared cancel flag. Each worker registers
 * itself from its own thread with AddThread, leaves with RemoveThread, and polls
 * IsCancelRequested. Cancel sets the flag and clears any stored error. HandleError also sets it
 * but keeps only the first exception and its thread's name, so later errors are dropped. Reset
 * clears the flag and error between runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Media;
using Java.Nio;
using System.Threading;

namespace Renmevik.Component.MonoDroidMedia
{
	public class ThreadManager
	{
		bool m_isCancelRequested;
		Exception m_error;
		string m_errorThreadName;
		List<Thread> m_threads = new List<Thread>();
		object m_lockObject = new object();

		public ThreadManager()
		{
			m_isCancelRequested = false;
			m_error = null;
		}

		public void Reset()
		{
			m_isCancelRequested = false;
			m_error = null;
		}

		/// <summary>
		/// Registers the calling thread, not a passed one, so it must run on the worker itself;
		/// calling it twice from one thread throws.
		/// </summary>
		public void AddThread()
		{
			lock (m_lockObject)
			{
				Thread thread = Thread.CurrentThread;
				if (m_threads.Contains(thread))
					throw new Exception(string.Format("ThreadManager.AddThread thread {0} already in list", thread.Name));

				m_threads.Add(thread);
			}
		}

		/// <summary>
		/// Must also run on the worker thread, and throws if that thread never registered.
		/// </summary>
		public void RemoveThread()
		{
			lock (m_lockObject)
			{
				Thread thread = Thread.CurrentThread;
				if (!m_threads.Contains(thread))
					throw new Exception(string.Format("ThreadManager.RemoveThread thread {0} not in list", thread.Name));

				m_threads.Remove(thread);
			}
		}

		public bool IsCancelRequested()
		{
			return m_isCancelRequested;
		}

		public Exception Error { get { return m_error; } }
		public string ErrorThreadName { get { return m_errorThreadName; } }

		public void Cancel()
		{
			lock (m_lockObject)
			{
				Util.Log("########################## ThreadManager.Cancel() requested");

				m_isCancelRequested = true;
				m_error = null;
			}
		}

		public void HandleError(Exception e)
		{
			lock (m_lockObject)
			{
				Thread thread = Thread.CurrentThread;

				Util.Log("########################## ThreadManager.HandleError() received. thread={0} e={1}", thread.Name, e);

				m_isCancelRequested = true;

				if (m_error == null)
				{
					m_error = e;
					m_errorThreadName = thread.Name;
				}
			}
		}
	}
}
