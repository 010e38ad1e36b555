using System.Windows.Input;

namespace Renmevik.Windows.Input
{
	/// <summary>
	/// An object which holds command bindings (a view model) and hands its global and local ones to
	/// a command binding collection (a view's).
	/// </summary>
	public interface ICommandBinding
	{
		void AddGlobalCommandsTo(CommandBindingCollection context);
		void RemoveGlobalCommandsFrom(CommandBindingCollection context);
		void AddLocalCommandsTo(CommandBindingCollection context);
		void RemoveLocalCommandsFrom(CommandBindingCollection context);
	}
}
