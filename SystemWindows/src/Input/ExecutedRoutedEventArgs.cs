using System;

namespace System.Windows.Input
{
	/// <summary>
	/// The arguments of a command binding's executed handler.
	/// </summary>
	public class ExecutedRoutedEventArgs : EventArgs
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of ExecutedRoutedEventArgs.
		/// </summary>
		/// <param name="command">The executed command.</param>
		/// <param name="parameter">The command parameter.</param>
		public ExecutedRoutedEventArgs(ICommand command, object parameter)
		{
			Command = command;
			Parameter = parameter;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the executed command.
		/// </summary>
		public ICommand Command { get; private set; }

		/// <summary>
		/// Gets the command parameter.
		/// </summary>
		public object Parameter { get; private set; }

		/// <summary>
		/// Gets or sets whether a handler has handled the command.
		/// </summary>
		public bool Handled { get; set; }
		#endregion
	}
}
