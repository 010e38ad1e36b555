/*
 * Exposes the tree entries as an observable collection of the concrete view model type, along with
 * a retrieving flag.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	public interface INavigationTreeIndexer : INotifyPropertyChanged
	{
		ObservableCollection<NavigationTreeDefinitionViewModel> NavigationTreeIndexList { get; }
		bool IsRetrievingNavigationTreeIndexList { get; }
	}
}
