using System.Windows.Input;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// IViewModelBase is the interface which permits to avoid the reporting of all the handeling 
	/// calls in the generic ViewModelBase. It defines all the propreties which must be reported by those
	/// class reporting UI related variation to synchronize the UI updating.
	/// </summary>
	public interface IViewModelBase
	{
		/// <summary>
		/// Notifies the propertyChanged public event handler
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		void RaisePropertyChangedEx (string propertyName);

		/// <summary>
		/// Raises the CanExecute changed event.
		/// </summary>
		/// <param name="command">The command to notify when an event has been raised.</param>
		void RaiseCanExecuteChangedEx (ICommand command);
	}
}
