using System.Windows;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Exposes the possibility to get the context in which the UI shall work.
	/// </summary>
	public interface ISystemUIHandlerClient
	{
		/// <summary>
		/// Gets or sets the context.
		/// </summary>
		/// <value>The context.</value>
		ISystemUIHandler SystemUIHandler
		{
			// ViewModelBase returns one shared static instance here.
			get;
		}
	}

	/// <summary>
	/// This interface manages the context under which a ViewModel evolves through a dependence 
	/// injection pattern. This interface allows to inject an object with all the services.
	/// Such a Shell should implement this interface and could even aggregate more specialized
	/// handlers on the shell side. And, then, through this interface, should be able
	/// to provide access to those view models, or create proxies to them.
	/// </summary>
	public interface ISystemUIHandler : IErrorReporter, IComponentLogger
	{
		/// <summary>
		/// Gets or sets a value which is a context.
		/// Such context should define these type of applicable services about it.
		/// </summary>
		/// <value>The context.</value>
		object Context
		{
			// A free-form context object whose meaning is defined by the implementation.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the windows object which must be used as the dependency object to register as logical child.
		/// This dependency is for the application binding commands. Which means, all the command bindings are going to be converged in the window object itself to which a ViewModel will be hosted (if any).
		/// </summary>
		/// <value>The command handler.</value>
		DependencyObject CommandHandler
		{
			// All command bindings of hosted view models converge on this object.
			get;
			set;
		}

		/// <summary>
		/// Gets the server error handler.
		/// </summary>
		/// <value>The server error handler.</value>
		IServerErrorHandler ServerErrorHandler
		{
			get;
		}

		/// <summary>
		/// Gets the local shell handler.
		/// </summary>
		/// <value>The local shell handler.</value>
		ILocalShellHandler LocalShellHandler
		{
			get;
		}

		/// <summary>
		/// Gets the fullscreen handler.
		/// </summary>
		/// <value>The fullscreen handler.</value>
		IFullscreenHandler FullscreenHandler 
		{
			get; 
		}

		/// <summary>
		/// Gets the browser manager.
		/// </summary>
		/// <value>The browser manager.</value>
		IBrowserManager BrowserManager
		{
			get;
		}

		/// <summary>
		/// Gets the system information.
		/// </summary>
		/// <value>The system information.</value>
		ISystemInfo SystemInfo
		{
			get;
		}

		/// <summary>
		/// Gets a view entity which represents whats returned by the current
		/// user as context.
		/// </summary>
		IApplicationInfo ApplicationInfo
		{
			// Exposes the application size to view models.
			get;
		}

		/// <summary>
		/// Represents a reference to the context of the gui.
		/// It can be the activity context (on the android platform), a command handler
		/// a command handler... A master view... 
		/// Any object from which manee services can be looked up for or obtained.
		/// </summary>
		object ActivityContext { get; }
	}
}
