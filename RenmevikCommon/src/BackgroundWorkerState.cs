namespace Renmevik.Common
{
	/// <summary>
	/// The states of a background worker. Created, Initialized, Idle, Unknown, NotReady and Ready
	/// come before the work; Enqueued, PENDING, Preparing and Running while it waits or runs;
	/// Completed, Cancelled, Error, Interrupted and Stopped after it.
	/// </summary>
	public enum BackgroundWorkerState
	{
		Unknown,
		Created,
		Initialized,
		Idle,
		NotReady,
		Ready,
		Enqueued,
		PENDING,
		Preparing,
		Running,
		Stopped,
		Completed,
		Cancelled,
		Error,
		Interrupted,
		BW_STATE_IDLE = Idle,
		BW_STATE_READY = Ready,
	}
}
