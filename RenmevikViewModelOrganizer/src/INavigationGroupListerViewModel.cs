/*
 * Lists navigation groups page by page for a presenter context. The group data source and the
 * presenter context are handed in through two Init methods. The list is read-only and observable,
 * so views see changes but cannot edit it.
 */
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	public interface INavigationGroupListerViewModel : IContentListerWithPagingViewModel,
		INotifyPropertyChanged, IRefreshableViewModel, IServiceViewModel
	{
		ReadOnlyObservableCollection<INavigationGroupViewModel> NavigationGroupList { get; }
		bool DocumentIsTarget { get; }
		void InitNavigationGroupListDataRetriever(INavigationGroupListDataRetriever navigationGroupListDataRetriever);
		void InitPresenterContext(IPresenterContext presenterContext);
	}
}
