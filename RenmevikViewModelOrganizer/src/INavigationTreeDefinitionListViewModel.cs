/*
 * Read-only observable list of navigation tree definitions. Init receives the navigation manager
 * and the root-navigation command.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.ViewModel.Organizer
{
	public interface INavigationTreeDefinitionListViewModel
	{
		ReadOnlyObservableCollection<INavigationTreeDefinitionViewModel> NavigationTreeDefinitionList { get; }
		void Init(INavigationManager navigationManager, ICommand navigateRootCommand);        
	}
}
