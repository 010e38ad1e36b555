using System;
using System.ComponentModel;

namespace Renmevik.Common
{
	/// <summary>
	/// A piece of work which runs on a thread of its own, reports its state and progress, and can
	/// be cancelled.
	/// </summary>
	public interface IBackgroundWorker : INotifyPropertyChanged
	{
		Guid Id { get; }
		Guid SessionId { get; }
		BackgroundWorkerState State { get; }
		bool IsAlive { get; }
		double Progress { get; }
		Exception Error { get; }
		int WaitRetryTimeOut { get; set; }

		event BackgroundWorkHandler BackgroundWorkCompleted;
		event BackgroundWorkHandler BackgroundWorkFailed;
		event BackgroundWorkModifiedHandler BackgroundWorkModified;

		void Run();
		void Cancel();
		void Clear(bool nuke);
	}
}
