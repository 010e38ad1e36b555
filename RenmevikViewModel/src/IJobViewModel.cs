using System;
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Defines the different state a job can be during its lifetime.
	/// </summary>
	public enum JobState
	{
		/// <summary>
		/// The job is not already started.
		/// </summary>
		Waiting,
		/// <summary>
		/// The job is started and has not finished yet.
		/// </summary>
		Progressing,
		/// <summary>
		/// The job has finished with an error.
		/// </summary>
		Error,
		/// <summary>
		/// The job has successfully ended.
		/// </summary>
		Completed,
		/// <summary>
		/// The job has been cancelled during its execution.
		/// </summary>
		Cancelled
	}

	/// <summary>
	/// This interface represents a tool which taks time to execute or
	/// which no user interaction can alter.
	/// The component which maintains a list of this items can hence provide
	/// these methodes and properties to internally manage these tools so that
	/// the user can start them if he wants to, and can even cancel then when they
	/// are executing.
	/// And also to different users of a job to know the status of the job and
	/// to know if the user can for example interact with it or not.
	/// </summary>
	public interface IJobViewModel : ICommandBinding, INotifyPropertyChanged
	{
		/// <summary>
		/// Gets the reference.
		/// </summary>
		/// <value>The reference.</value>
		string Reference { get; set; }
		/// <summary>
		/// Gets the job state.
		/// </summary>
		/// <value>The job state.</value>
		JobState JobState { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="IJobViewModel"/> is startable.
		/// </summary>
		/// <value><c>true</c> if startable; otherwise, <c>false</c>.</value>
		bool IsStartable { get; }
		/// <summary>
		/// Gets a value indicating whether this <see cref="IJobViewModel"/> is cancellable.
		/// </summary>
		/// <value><c>true</c> if cancellable; otherwise, <c>false</c>.</value>
		bool IsCancellable { get; }
		/// <summary>
		/// Gets a value indicating whether this instance is completed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is completed; otherwise, <c>false</c>.
		/// </value>
		bool IsCompleted { get; }

		/// <summary>
		/// Gets the title of the job. Can hence be displayed to the user.
		/// </summary>
		/// <value>The title.</value>
		string Title { get; }
		/// <summary>
		/// Gets the progress caption.
		/// </summary>
		/// <value>The progress caption.</value>
		string ProgressCaption { get; }
		/// <summary>
		/// Gets the progress percent.
		/// </summary>
		/// <value>The progress percent.</value>
		double ProgressPercent { get; }

		/// <summary>
		/// Gets the error.
		/// </summary>
		/// <value>The error.</value>
		Exception Error { get; }

		/// <summary>
		/// Routed command linked to the StartJob.
		/// </summary>
		/// <value>The start job command.</value>
		System.Windows.Input.RoutedCommand StartJobCommand { get; }
		/// <summary>
		/// Routed command linked to the CancelJob.
		/// </summary>
		/// <value>The cancel job command.</value>
		System.Windows.Input.RoutedCommand CancelJobCommand { get; }
		/// <summary>
		/// Starts the job.
		/// </summary>
		void StartJob();
		/// <summary>
		/// Cancels the job.
		/// </summary>
		void CancelJob();
	}
}
