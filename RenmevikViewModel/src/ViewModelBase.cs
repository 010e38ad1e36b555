using System;
using System.Windows.Input;
using Renmevik.Common;
using Renmevik.Windows.Input;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Provides support for commands logic
	/// </summary>
	public abstract class ViewModelBase : BindableObject, ISystemUIHandlerClient, ICommandBinding, IViewModelBase, IFreezableViewModel, IFocusableViewModel
	{
		/// <summary>
		/// Builds an instance of ViewModelBase.
		/// </summary>
		protected ViewModelBase()
		{
			// Starts unfrozen; subclasses may override IsFrozen, but the backing field begins
			// false.
			m_isFrozen = false;
			// Global and local bindings live in separate collections so a host can merge or detach
			// each group on its own.
			m_globalCommandBindings = new System.Windows.Input.CommandBindingCollection();
			m_localCommandBindings = new System.Windows.Input.CommandBindingCollection();
		}

		#region ICommandBinding implementation
		/// <summary>
		/// Adds the commands that are bound to this ViewModel to a given CommandBinding collection.
		/// </summary>
		/// <param name="context">The commandBinding collection to which the ViewModel's commands should be added to.</param>
		public void AddGlobalCommandsTo(CommandBindingCollection context)
		{
			// A null context is ignored rather than rejected, so callers may detach or attach
			// before a host exists.
			if(context != null)
			{
				// The bindings are added, not copied, so the same binding objects are shared
				// between this view model and the context.
				context.AddRange(m_globalCommandBindings);
			}
		}

		/// <summary>
		/// Removes the commands that are bound to this ViewModel from a given CommandBinding collection.
		/// </summary>
		/// <param name="context">The commandBinding collection from which the ViewModel's commands should be removed from.</param>
		public void RemoveGlobalCommandsFrom(CommandBindingCollection context)
		{
			if(context != null)
			{
				// Only bindings this view model holds are removed; bindings merged in from other
				// view models through AddGlobalCommandBindings are removed too, since they sit in
				// the same collection.
				foreach(CommandBinding binding in m_globalCommandBindings)
				{
					context.Remove(binding);
				}
			}
		}

		/// <summary>
		/// Adds the commands that are bound to this ViewModel to a given CommandBinding collection.
		/// </summary>
		/// <param name="context">The commandBinding collection to which the ViewModel's commands should be added to.</param>
		public void AddLocalCommandsTo(CommandBindingCollection context)
		{
			if(context != null)
			{
				context.AddRange(m_localCommandBindings);
			}
		}

		/// <summary>
		/// Removes the commands that are bound to this ViewModel from a given CommandBinding collection.
		/// </summary>
		/// <param name="context">The commandBinding collection from which the ViewModel's commands should be removed from.</param>
		public void RemoveLocalCommandsFrom(CommandBindingCollection context)
		{
			if(context != null)
			{
				foreach(CommandBinding binding in m_localCommandBindings)
				{
					context.Remove(binding);
				}
			}
		}
		#endregion

		/// <summary>
		/// Raises the can execute changed for all commands handled by this ViewModel.
		/// </summary>
		public void RaiseAllCanExecuteChanged()
		{
			// Global bindings are notified first, then local ones; a command bound in both is
			// notified twice.
			foreach(CommandBinding binding in m_globalCommandBindings)
			{
				RaiseCanExecuteChanged(binding.Command);
			}
			foreach(CommandBinding binding in m_localCommandBindings)
			{
				RaiseCanExecuteChanged(binding.Command);
			}
		}

		/// <summary>
		/// Adds a global CommandBinding to the handle this ViewModel's commands.
		/// </summary>
		/// <param name="command">The command to handle.</param>
		/// <param name="executed">The CommandManager.Executed handler.</param>
		/// <param name="canExecute">The CommandManager.CanExecute handler</param>
		protected void AddGlobalCommandBinding(ICommand command, System.EventHandler<System.Windows.Input.ExecutedRoutedEventArgs> executed, System.EventHandler<System.Windows.Input.CanExecuteRoutedEventArgs> canExecute)
		{
			// Wraps the handlers into a binding so both overloads store the same kind of entry.
			System.Windows.Input.CommandBinding commandBinding = new CommandBinding(command, executed, canExecute);
			AddGlobalCommandBinding(commandBinding);
		}

		/// <summary>
		/// Adds a local CommandBinding to the handle this ViewModel's commands.
		/// </summary>
		/// <param name="command">The command to handle.</param>
		/// <param name="executed">The CommandManager.Executed handler.</param>
		/// <param name="canExecute">The CommandManager.CanExecute handler</param>
		protected void AddLocalCommandBinding(ICommand command, System.EventHandler<System.Windows.Input.ExecutedRoutedEventArgs> executed, System.EventHandler<System.Windows.Input.CanExecuteRoutedEventArgs> canExecute)
		{
			System.Windows.Input.CommandBinding commandBinding = new CommandBinding(command, executed, canExecute);
			AddLocalCommandBinding(commandBinding);
		}

		/// <summary>
		/// Adds a global CommandBinding to the handle this ViewModel's commands.
		/// </summary>
		/// <param name="commandBinding">The command binding.</param>
		protected void AddGlobalCommandBinding(CommandBinding commandBinding)
		{
			m_globalCommandBindings.Add(commandBinding);
		}

		/// <summary>
		/// Adds a local CommandBinding to the handle this ViewModel's commands.
		/// </summary>
		/// <param name="commandBinding">The command binding.</param>
		protected void AddLocalCommandBinding(CommandBinding commandBinding)
		{
			m_localCommandBindings.Add(commandBinding);
		}

		/// <summary>
		/// Adds a viewmodel's CommandBinding to another viewmodel's commandbindings list.
		/// You should the use the AddGlobalCommandBindings if you intend to manage your commands externaly.
		/// </summary>
		/// <param name="otherViewModel">The view model which will provide the command binding.</param>
		protected void AddGlobalCommandBindings(object otherViewModel)
		{
			// The argument must implement ICommandBinding; any other object throws
			// InvalidCastException, and null throws NullReferenceException on the next line.
			ICommandBinding viewModel = (ICommandBinding)otherViewModel;
			// The other view model pushes its bindings into this one's list, so later
			// RaiseAllCanExecuteChanged calls also refresh the other view model's commands.
			viewModel.AddGlobalCommandsTo(m_globalCommandBindings);
		}

		/// <summary>
		/// Adds a viewmodel's CommandBinding to another viewmodel's commandbindings list.
		/// You should the use the AddLocalCommandBindings if you intend to manage your commands externaly.
		/// </summary>
		/// <param name="otherViewModel">The view model which will provide the command bindings.</param>
		protected void AddLocalCommandBindings(object otherViewModel)
		{
			ICommandBinding viewModel = (ICommandBinding)otherViewModel;
			viewModel.AddLocalCommandsTo(m_localCommandBindings);
		}

		/// <summary>
		/// Raises the can execute changed.
		/// </summary>
		/// <param name="command">The command to notify.</param>
		protected void RaiseCanExecuteChanged(ICommand command)
		{
			RaiseCanExecuteChanged(command, false);
		}

		/// <summary>
		/// Raises the can execute changed.
		/// </summary>
		/// <param name="command">The command to notify.</param>
		/// <param name="forceBeginInvoke">if set to true all notification invokes are sent asynchrounously.</param>
		protected void RaiseCanExecuteChanged(ICommand command, bool forceBeginInvoke)
		{
			// Commands that do not implement IRaiseCanExecuteChanged are skipped silently.
			IRaiseCanExecuteChanged raiseCanExecuteChanged = command as IRaiseCanExecuteChanged;
			if(raiseCanExecuteChanged != null)
			{
				// Without a dispatcher the notification runs on the calling thread.
				if(Dispatcher != null)
				{
					// Off the UI thread, or when forced, the notification is queued to the
					// dispatcher so bound controls are updated on their own thread; on the UI
					// thread it runs at once.
					if (forceBeginInvoke == true || Dispatcher.CheckAccess() == false)
						Dispatcher.BeginInvoke(raiseCanExecuteChanged.RaiseCanExecuteChanged);
					else
						raiseCanExecuteChanged.RaiseCanExecuteChanged ();
				}
				else
					raiseCanExecuteChanged.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Gets a static instance of the ISystemUIHandler interface.
		/// </summary>
		/// <value>The global instance.</value>
		private static ISystemUIHandler g_systemUIHandler = null;
		/// <summary>
		/// Gets or sets a static instance of the ISystemUIHandler interface.
		/// </summary>
		/// <value>The systemUIHandler which will be used by all viewModels.</value>
		public static ISystemUIHandler SystemUIHandlerStatic
		{
			get
			{
				// One handler is shared by every view model, so setting it through any path
				// changes it for all.
				return g_systemUIHandler;
			}
			set
			{
				g_systemUIHandler = value;
			}
		}

		/// <summary>
		/// Gets a global instance of the ISystemUIHandler interface.
		/// </summary>
		/// <value>The global instance shared by all viewModels.</value>
		public ISystemUIHandler SystemUIHandler
		{
			get
			{
				return g_systemUIHandler;
			}
		}

		/// <summary>
		/// Public wrapper so code holding only IViewModelBase can raise the protected notification.
		/// </summary>
		public void RaisePropertyChangedEx (string propertyName)
		{
			RaisePropertyChanged (propertyName);
		}

		public void RaiseCanExecuteChangedEx (ICommand command)
		{
			RaiseCanExecuteChanged (command);
		}

		#region IFreezableViewModel Members

		private bool m_isFrozen;
		public virtual bool IsFrozen
		{
			get { return m_isFrozen; }
			set 
			{
				// The notification is raised even when the value does not change.
				m_isFrozen = value;
				RaisePropertyChanged("IsFrozen");
			}
		}
		
		#endregion

		#region IFocusableViewModel Members

		private string m_focusProperty;
		public string FocusProperty
		{
			get { return m_focusProperty; }
			set
			{
				// The notification is raised on every set, so a view can refocus the same property
				// by assigning it again.
				m_focusProperty = value;
				RaisePropertyChanged("FocusProperty");
			}
		}
		
		#endregion

		#region Private attributes
		// Common command logic
		private CommandBindingCollection m_globalCommandBindings = null;
		private CommandBindingCollection m_localCommandBindings = null;
		#endregion
	}
}
