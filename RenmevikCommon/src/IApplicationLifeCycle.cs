using System.ComponentModel;

namespace Renmevik.Common
{
	/// <summary>
	/// The life cycle state of the application, with change notification.
	/// </summary>
	public interface IApplicationLifeCycle : INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets whether the application runs in the background.
		/// </summary>
		bool IsInBackground { get; set; }

		/// <summary>
		/// Gets or sets whether the application is about to be terminated.
		/// </summary>
		bool WillTerminate { get; set; }
	}
}
