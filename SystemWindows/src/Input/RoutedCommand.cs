using System;
using System.Reflection;
using Renmevik.Windows.Input;

namespace System.Windows.Input
{
	/// <summary>
	/// A command which does no work itself: executing it looks for a CommandBinding of it along the
	/// route from a target element up through the element's parents, and runs the first binding
	/// whose can-execute handler allows it.
	/// </summary>
	public class RoutedCommand : ICommand, IRaiseCanExecuteChanged
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of RoutedCommand.
		/// </summary>
		/// <param name="name">The name of the command.</param>
		/// <param name="ownerType">The type which declares the command.</param>
		public RoutedCommand(string name, Type ownerType)
		{
			m_name = name;
			m_ownerType = ownerType;
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the result of CanExecute may have changed.
		/// </summary>
		public event EventHandler CanExecuteChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the name of the command.
		/// </summary>
		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Gets the type which declares the command.
		/// </summary>
		public Type OwnerType
		{
			get { return m_ownerType; }
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Executes the command through the first binding along the route from the target that
		/// allows it.
		/// </summary>
		/// <param name="parameter">The command parameter.</param>
		/// <param name="target">The element where the route starts.</param>
		public void Execute(object parameter, object target)
		{
			for (object element = target; element != null; element = GetParent(element))
			{
				CommandBinding binding = FindBinding(element);
				if (binding != null && binding.CheckCanExecute(element, this, parameter))
				{
					binding.OnExecuted(element, new ExecutedRoutedEventArgs(this, parameter));
					return;
				}
			}
		}

		/// <summary>
		/// Tells whether a binding along the route from the target allows the command.
		/// </summary>
		/// <param name="parameter">The command parameter.</param>
		/// <param name="target">The element where the route starts.</param>
		public bool CanExecute(object parameter, object target)
		{
			for (object element = target; element != null; element = GetParent(element))
			{
				CommandBinding binding = FindBinding(element);
				if (binding != null && binding.CheckCanExecute(element, this, parameter))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Raises CanExecuteChanged on the calling thread.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			EventHandler handler = CanExecuteChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		#endregion

		#region ICommand Members
		bool ICommand.CanExecute(object parameter)
		{
			return false;
		}

		void ICommand.Execute(object parameter)
		{
		}
		#endregion

		#region Private functions
		private CommandBinding FindBinding(object element)
		{
			ICommandBindingSource source = element as ICommandBindingSource;
			return source != null ? source.FindBinding(this) : null;
		}

		/// <summary>
		/// Gets the parent of an element on the route: the value of its public Parent property (a
		/// view's parent), or null at the top of the tree.
		/// </summary>
		private static object GetParent(object element)
		{
			foreach (PropertyInfo parent in element.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (parent.Name == "Parent" && parent.GetIndexParameters().Length == 0)
					return parent.GetValue(element);
			}
			return null;
		}
		#endregion

		#region Private attributes
		private readonly string m_name;
		private readonly Type m_ownerType;
		#endregion
	}
}
