/*
 * Mobile navigation module contract. The NavigationContext, the current tree and the previous
 * header describe where the user is. Each navigation action comes with a Can check that takes the
 * same argument, which suits backing the three ICommand properties: forward into a group, back one
 * step or to a path item, or to a tree root. Through INavigationTreeIndexer it also lists the
 * available trees.
 */
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public interface IMobileNavigationViewModel : IOrganizerModuleViewModel, IActivatableViewModel,
       IRefreshableViewModel, IServiceViewModel, INavigationTreeIndexer, INotifyPropertyChanged
    {
        ICommand NavigateForwardCommand { get; }

        ICommand NavigateBackCommand { get; }

        ICommand NavigateRootCommand { get; }

        IPresenterContext PresenterContext { get; }
        INavigationGroupListerViewModel NavigationGroupListerViewModel { get; }

        NavigationContext NavigationContext { get; }
        NavigationHeader PreviousNavigationHeader { get; }
        NavigationTreeDefinition CurrentNavigationTree { get; }
        void NavigateForward(NavigationGroupViewModel navigationGroup);
        bool CanNavigateForward(NavigationGroupViewModel navigationGroup);
        void NavigateBack();
        bool CanNavigateBack();
        /// <summary>
        /// This overload goes back to a chosen path item, and its guard is the matching
        /// CanNavigateBack overload.
        /// </summary>
        void NavigateBack(NavigationPathItem navigationPathItem);
        bool CanNavigateBack(NavigationPathItem navigationPathItem);
        void NavigateRoot(NavigationTreeDefinition navigationTree);
        bool CanNavigateRoot(NavigationTreeDefinition navigationTree);
        void NavigateToDefault();
        bool IsCurrentNavigationTree(NavigationTreeDefinition navigationTreeDefinition);
        bool LoadNavigationContext(NavigationContext navigationContext);
    }
}
