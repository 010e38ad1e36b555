using System;
using System.ComponentModel;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// This interface defines the main view model from which all the commands would be converged in a window for example.
	/// This interface can have different implementation such as a command binding cache.
	/// </summary>
	public interface IMainViewModel : IViewModelBase, ICommandBinding, INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Activate(false) deactivates; IsActive reflects the last call.
		/// </summary>
		void Activate(bool isActive);

		bool IsActive
		{
			get;
		}
	}
}
