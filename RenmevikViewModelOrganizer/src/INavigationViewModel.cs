/*
 * Navigation module contract that both the mobile and remote organizers expose as
 * NavigationViewModel. It has the same context, header, tree and forward, back and root members as
 * the mobile navigation contract, plus NavigateToAllVideos.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;
using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Organizer
{
	public interface INavigationViewModel : INavigationTreeIndexer, INotifyPropertyChanged,
	IOrganizerModuleViewModel, IRefreshableViewModel, IServiceViewModel
	{
		ICommand NavigateForwardCommand { get; }
		ICommand NavigateBackCommand { get; }
		ICommand NavigateRootCommand { get; }
		IPresenterContext PresenterContext { get; }
		INavigationGroupListerViewModel NavigationGroupListerViewModel { get; }
		NavigationContext NavigationContext { get; }
		NavigationHeader PreviousNavigationHeader { get; }
		NavigationTreeDefinition CurrentNavigationTree { get; }

		// Methods for the Upper part
		void NavigateToAllVideos();

		// Methods for the Lower part (Navigation groups)
		void NavigateForward(NavigationGroupViewModel navigationGroup);
		/// <summary>
		/// Each navigation method is paired with a Can method that takes the same argument, so a
		/// command's CanExecute can call it before Execute runs the action.
		/// </summary>
		bool CanNavigateForward(NavigationGroupViewModel navigationGroup);
		void NavigateBack();
		bool CanNavigateBack();
		void NavigateBack(NavigationPathItem navigationPathItem);
		bool CanNavigateBack(NavigationPathItem navigationPathItem);
		void NavigateRoot(NavigationTreeDefinition navigationTree);
		bool CanNavigateRoot(NavigationTreeDefinition navigationTree);
		void NavigateToDefault();
		bool IsCurrentNavigationTree(NavigationTreeDefinition navigationTreeDefinition);
		bool LoadNavigationContext(NavigationContext navigationContext);
	}
}
