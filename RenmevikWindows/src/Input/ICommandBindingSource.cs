using System.Windows.Input;

namespace Renmevik.Windows.Input
{
	/// <summary>
	/// An element on a command's route which holds command bindings (a view).
	/// </summary>
	public interface ICommandBindingSource
	{
		/// <summary>
		/// Finds the binding of a command held by this element, or null.
		/// </summary>
		CommandBinding FindBinding(ICommand command);
	}
}
