using System.Collections.Generic;
using System.Windows.Input;

namespace Renmevik.ViewModel
{
  /// <summary>
  /// Represents a view model base for a command manager.
  /// </summary>
  public interface ICommandMgrViewModel : IServiceViewModel
  {
    /// <summary>
    /// Executes the specified command based on its name.
    /// </summary>
    /// <param name="commandName">Name of the command.</param>
    /// <param name="parameter">The parameter.</param>
    void Execute(string commandName, object parameter);

    /// <summary>
    /// Determines whether the specified command execute with the specified
    /// parameter.
    /// </summary>
    /// <param name="commandName">Name of the command.</param>
    /// <param name="parameter">The parameter.</param>
    /// <returns>
    /// 	<c>true</c> if execute the specified command name; otherwise, <c>false</c>.
    /// </returns>
    bool CanExecute(string commandName, object parameter);

    /// <summary>
    /// Returns the available commands.
    /// </summary>
    List<string> GetAllAvailableCommandNames();

    /// <summary>
    /// Returns the available command names.
    /// </summary>
    /// <param name="context">The context.</param>
    List<string> GetAvailableCommandNames(string context);

    /// <summary>
    /// Gets all command bindings.
    /// </summary>
    /// <returns></returns>
    IEnumerable<CommandBinding> GetAllCommandBindings();

    /// <summary>
    /// Finds the command binding.
    /// </summary>
    /// <param name="commandBindings">The command bindings.</param>
    /// <param name="commandName">Name of the command.</param>
    /// <returns></returns>
    CommandBinding FindCommandBinding(IEnumerable<CommandBinding> commandBindings, string commandName);
  }
}
