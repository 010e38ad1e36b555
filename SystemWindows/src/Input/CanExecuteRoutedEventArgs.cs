using System;

namespace System.Windows.Input
{
	/// <summary>
	/// The arguments of a command binding's can-execute handler: the handler sets CanExecute.
	/// </summary>
	public class CanExecuteRoutedEventArgs : EventArgs
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of CanExecuteRoutedEventArgs.
		/// </summary>
		/// <param name="command">The queried command.</param>
		/// <param name="parameter">The command parameter.</param>
		public CanExecuteRoutedEventArgs(ICommand command, object parameter)
		{
			Command = command;
			Parameter = parameter;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the queried command.
		/// </summary>
		public ICommand Command { get; private set; }

		/// <summary>
		/// Gets the command parameter.
		/// </summary>
		public object Parameter { get; private set; }

		/// <summary>
		/// Gets or sets whether the command can execute; false until a handler sets it.
		/// </summary>
		public bool CanExecute { get; set; }

		/// <summary>
		/// Gets or sets whether a handler has handled the query.
		/// </summary>
		public bool Handled { get; set; }
		#endregion
	}
}
