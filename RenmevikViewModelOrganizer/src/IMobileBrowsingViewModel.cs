/*
 * Contract for the mobile browsing module. It combines the organizer-module, activation, refresh,
 * service, editing and manage/define contracts, and exposes the item lister, the item counter, and
 * the filter and navigation contexts that scope what is listed.
 */
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public interface IMobileBrowsingViewModel : IOrganizerModuleViewModel, IActivatableViewModel, IRefreshableViewModel,
       IServiceViewModel, IEditableViewModel, IManageDefineViewModel, INotifyPropertyChanged
    {
        ICommand EnterManagingModeCommand { get; }
        ICommand EnterDefiningModeCommand { get; }

        IPresenterItemListerViewModel PresenterItemListerViewModel { get; }

        IPresenterItemCounterViewModel PresenterItemCounterViewModel { get; }

        FilterContext FilterContext { get; }
        NavigationContext NavigationContext { get; }

        bool HasFilter { get; }
        /// <summary>
        /// The guards for the two mode commands are bindable bool properties, so a view can update
        /// on PropertyChanged.
        /// </summary>
        bool CanEnterManagingModeCommand { get; }
        bool CanEnterDefiningModeCommand { get; }
    }
}
