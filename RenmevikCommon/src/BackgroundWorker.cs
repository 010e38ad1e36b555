using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// Base class of the background jobs. Run does the work of DoWorkInternal and sets the end
	/// state: Completed, Cancelled (after Cancel, at the next CheckUserRequest), Interrupted (a
	/// failure that RetryOnExceptionType gave up on and marked as interrupting) or Error.
	/// </summary>
	public abstract class BackgroundWorker : BindableObject, IBackgroundWorker
	{
		#region Constructor
		/// <summary>
		/// Builds a worker of its own session.
		/// </summary>
		protected BackgroundWorker()
			: this(Guid.NewGuid())
		{
		}

		/// <summary>
		/// Builds a worker of a given session.
		/// </summary>
		/// <param name="sessionId">The session the worker belongs to.</param>
		protected BackgroundWorker(Guid sessionId)
		{
			m_id = Guid.NewGuid();
			m_sessionId = sessionId;
			m_state = BackgroundWorkerState.Created;
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs on the worker's thread when the work has completed.
		/// </summary>
		public event BackgroundWorkHandler BackgroundWorkCompleted;

		/// <summary>
		/// Occurs on the worker's thread when the work has failed (Error or Interrupted).
		/// </summary>
		public event BackgroundWorkHandler BackgroundWorkFailed;

		/// <summary>
		/// Occurs when a property of the worker has changed.
		/// </summary>
		public event BackgroundWorkModifiedHandler BackgroundWorkModified;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the identifier of the worker.
		/// </summary>
		public Guid Id
		{
			get { return m_id; }
		}

		/// <summary>
		/// Gets the identifier of the session the worker belongs to.
		/// </summary>
		public Guid SessionId
		{
			get { return m_sessionId; }
		}

		/// <summary>
		/// Gets or sets the state of the worker.
		/// </summary>
		public BackgroundWorkerState State
		{
			get { return m_state; }
			protected set
			{
				if (m_state != value)
				{
					m_state = value;
					OnWorkerPropertyChanged("State");
				}
			}
		}

		/// <summary>
		/// Gets whether the work is waiting to run or running.
		/// </summary>
		public bool IsAlive
		{
			get
			{
				BackgroundWorkerState state = m_state;
				return state == BackgroundWorkerState.Enqueued || state == BackgroundWorkerState.PENDING ||
					state == BackgroundWorkerState.Preparing || state == BackgroundWorkerState.Running;
			}
		}

		/// <summary>
		/// Gets or sets the progress of the work, from 0 to 1.
		/// </summary>
		public virtual double Progress
		{
			get { return m_progress; }
			set
			{
				if (m_progress != value)
				{
					m_progress = value;
					OnWorkerPropertyChanged("Progress");
				}
			}
		}

		/// <summary>
		/// Gets or sets the failure which ended the work, or null.
		/// </summary>
		public Exception Error
		{
			get { return m_error; }
			set
			{
				m_error = value;
				OnWorkerPropertyChanged("Error");
			}
		}

		/// <summary>
		/// Gets or sets the wait in milliseconds between two attempts of RetryOnExceptionType
		/// (1000 unless set).
		/// </summary>
		public int WaitRetryTimeOut { get; set; } = 1000;
		#endregion

		#region Public functions
		/// <summary>
		/// Does the work on the calling thread and sets the end state.
		/// </summary>
		public void Run()
		{
			m_error = null;
			State = BackgroundWorkerState.Running;
			try
			{
				DoWorkInternal();
				State = BackgroundWorkerState.Completed;
				BackgroundWorkHandler completed = BackgroundWorkCompleted;
				if (completed != null)
					completed(this);
			}
			catch (WorkerCancelledException)
			{
				State = BackgroundWorkerState.Cancelled;
			}
			catch (Exception ex)
			{
				bool interrupted = m_interruptingError == ex;
				m_interruptingError = null;
				Error = ex;
				HandleAsyncException(ex);
				State = interrupted ? BackgroundWorkerState.Interrupted : BackgroundWorkerState.Error;
				BackgroundWorkHandler failed = BackgroundWorkFailed;
				if (failed != null)
					failed(this);
			}
		}

		/// <summary>
		/// Asks the work to stop: running work ends as Cancelled at its next CheckUserRequest; work
		/// still waiting to run is cancelled at once.
		/// </summary>
		public virtual void Cancel()
		{
			m_cancelRequested = true;
			if (IsAlive && m_state != BackgroundWorkerState.Running)
				State = BackgroundWorkerState.Cancelled;
		}

		/// <summary>
		/// Resets the worker's results before it runs again.
		/// </summary>
		/// <param name="nuke">true to also forget the failure.</param>
		public virtual void Clear(bool nuke)
		{
			m_cancelRequested = false;
			m_progress = 0;
			if (nuke)
				m_error = null;
		}
		#endregion

		#region Protected functions
		/// <summary>
		/// Does the work; runs on the thread which calls Run.
		/// </summary>
		protected abstract void DoWorkInternal();

		/// <summary>
		/// Stops the work (ends it as Cancelled) when Cancel has been called.
		/// </summary>
		protected void CheckUserRequest()
		{
			if (m_cancelRequested)
				throw new WorkerCancelledException();
		}

		/// <summary>
		/// Prepares a wait for the response of an asynchronous call: call it before starting the
		/// call, so an earlier acknowledgement is not taken for this one.
		/// </summary>
		protected void ResetAsyncCallResponse()
		{
			m_asyncCallResponse.Reset();
		}

		/// <summary>
		/// Tells the waiting work that the asynchronous call has responded (from the call's
		/// callback, on any thread).
		/// </summary>
		protected void AcknowledgeAsyncCallResponse()
		{
			m_asyncCallResponse.Set();
		}

		/// <summary>
		/// Waits until AcknowledgeAsyncCallResponse is called, then makes the next wait wait for a new
		/// acknowledgement.
		/// </summary>
		/// <param name="checkUserRequest">true to end the wait (the work ends as Cancelled) when Cancel is called meanwhile.</param>
		protected void WaitAsyncCallResponse(bool checkUserRequest)
		{
			while (!m_asyncCallResponse.Wait(ASYNC_CALL_POLL_MS))
			{
				if (checkUserRequest)
					CheckUserRequest();
			}
			m_asyncCallResponse.Reset();
		}

		/// <summary>
		/// Called on the worker's thread with the failure which ended the work; logs it.
		/// </summary>
		protected virtual void HandleAsyncException(Exception ex)
		{
			LogError(ex);
		}

		/// <summary>
		/// Runs an action, trying it again after WaitRetryTimeOut milliseconds when it throws an
		/// exception which retryOn accepts, up to maxAttempts tries in all. The exception of the
		/// last try is thrown; when interruptOn accepts it the work ends as Interrupted, not Error.
		/// </summary>
		protected void RetryOnExceptionType(Action action, Func<Exception, bool> retryOn, Func<Exception, bool> interruptOn, int maxAttempts = 3)
		{
			RetryOnExceptionType<object>(() => { action(); return null; }, retryOn, interruptOn, maxAttempts);
		}

		/// <summary>
		/// Runs a function as RetryOnExceptionType(Action...) does, and returns its result.
		/// </summary>
		protected T RetryOnExceptionType<T>(Func<T> func, Func<Exception, bool> retryOn, Func<Exception, bool> interruptOn, int maxAttempts = 3)
		{
			for (int attempt = 1; ; attempt++)
			{
				CheckUserRequest();
				try
				{
					return func();
				}
				catch (Exception ex)
				{
					if (ex is WorkerCancelledException)
						throw;
					bool retry = retryOn != null && retryOn(ex);
					if (!retry || attempt >= maxAttempts)
					{
						if (interruptOn != null && interruptOn(ex))
							m_interruptingError = ex;
						throw;
					}
					LogWarning(string.Format("Attempt {0} of {1} failed, retrying: {2}", attempt, maxAttempts, ex.Message));
					if (WaitRetryTimeOut > 0)
						Thread.Sleep(WaitRetryTimeOut);
				}
			}
		}

		/// <summary>
		/// Logs an exception.
		/// </summary>
		protected virtual void LogError(Exception ex)
		{
			Console.Error.WriteLine("{0}: {1}", GetType().Name, ex);
		}

		/// <summary>
		/// Logs an error message with an exception.
		/// </summary>
		protected virtual void LogError(string msg, Exception ex)
		{
			Console.Error.WriteLine("{0}: {1} {2}", GetType().Name, msg, ex);
		}

		/// <summary>
		/// Logs an error message.
		/// </summary>
		protected virtual void LogError(string msg)
		{
			Console.Error.WriteLine("{0}: {1}", GetType().Name, msg);
		}

		/// <summary>
		/// Logs a warning message.
		/// </summary>
		protected virtual void LogWarning(string msg)
		{
			Console.Error.WriteLine("{0}: {1}", GetType().Name, msg);
		}

		/// <summary>
		/// Logs an information message.
		/// </summary>
		protected virtual void LogInfo(string msg)
		{
		}

		/// <summary>
		/// Logs a verbose message.
		/// </summary>
		protected virtual void LogVerbose(string msg)
		{
		}
		#endregion

		#region Private functions
		private void OnWorkerPropertyChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
			BackgroundWorkModifiedHandler handler = BackgroundWorkModified;
			if (handler != null)
				handler(this, propertyName);
		}
		#endregion

		#region Private types
		/// <summary>
		/// Thrown by CheckUserRequest to unwind the work after Cancel.
		/// </summary>
		private sealed class WorkerCancelledException : Exception
		{
		}
		#endregion

		#region Private attributes
		private const int ASYNC_CALL_POLL_MS = 100;
		private readonly ManualResetEventSlim m_asyncCallResponse = new ManualResetEventSlim(false);
		private readonly Guid m_id;
		private readonly Guid m_sessionId;
		private volatile BackgroundWorkerState m_state;
		private double m_progress;
		private Exception m_error;
		private Exception m_interruptingError;
		private volatile bool m_cancelRequested;
		#endregion
	}
}
