/*
 * One navigation tree entry, with its definition, label, root flag and root command. Its
 * IsCurrentNavigationTree flag is settable, so the owner can change it.
 */
using System.ComponentModel;
using System.Windows.Input;
using Renmevik.Model.Presenter;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
	public interface INavigationTreeDefinitionViewModel :  INotifyPropertyChanged
	{
		NavigationTreeDefinition NavigationTreeDefinition { get; }
		string Label { get; }
		bool IsCurrentNavigationTree { get; set; }
		bool IsRoot { get; }
		ICommand NavigateRootCommand { get; }
    }
}
