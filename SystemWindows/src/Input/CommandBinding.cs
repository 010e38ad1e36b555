using System;

namespace System.Windows.Input
{
	/// <summary>
	/// Binds a command to the handlers which execute it and tell whether it can execute.
	/// </summary>
	public class CommandBinding
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of CommandBinding.
		/// </summary>
		/// <param name="command">The bound command.</param>
		/// <param name="executed">The handler which executes the command.</param>
		/// <param name="canExecute">The handler which tells whether the command can execute; without one the command always can.</param>
		public CommandBinding(ICommand command, EventHandler<ExecutedRoutedEventArgs> executed, EventHandler<CanExecuteRoutedEventArgs> canExecute)
		{
			Command = command;
			if (executed != null)
				Executed += executed;
			if (canExecute != null)
				CanExecute += canExecute;
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the command is executed through this binding.
		/// </summary>
		public event EventHandler<ExecutedRoutedEventArgs> Executed;

		/// <summary>
		/// Occurs when the binding is asked whether the command can execute.
		/// </summary>
		public event EventHandler<CanExecuteRoutedEventArgs> CanExecute;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the bound command.
		/// </summary>
		public ICommand Command { get; private set; }
		#endregion

		#region Internal functions
		/// <summary>
		/// Asks the can-execute handler whether the command can execute; true without a handler.
		/// </summary>
		internal bool CheckCanExecute(object sender, ICommand command, object parameter)
		{
			EventHandler<CanExecuteRoutedEventArgs> handler = CanExecute;
			if (handler == null)
				return true;
			CanExecuteRoutedEventArgs e = new CanExecuteRoutedEventArgs(command, parameter);
			handler(sender, e);
			return e.CanExecute;
		}

		/// <summary>
		/// Runs the executed handler.
		/// </summary>
		internal void OnExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			EventHandler<ExecutedRoutedEventArgs> handler = Executed;
			if (handler != null)
			{
				handler(sender, e);
				e.Handled = true;
			}
		}
		#endregion
	}
}
