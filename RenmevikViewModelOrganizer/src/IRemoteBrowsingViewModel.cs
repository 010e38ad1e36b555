/*
 * Remote browsing contract built on IBrowsingViewModelBase. It adds a settable SearchInContext
 * switch, an item counter and access to the organizer session view model.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	public interface IRemoteBrowsingViewModel : IBrowsingViewModelBase, IRefreshableViewModel,
	IServiceViewModel, IEditableViewModel, INotifyPropertyChanged, IActivatableViewModel
	{
		bool SearchInContext { get; set; }
		IPresenterItemCounterViewModel PresenterItemCounterViewModel { get; }
		IOrganizerSessionViewModel OrganizerSessionViewModel { get; }
	}
}
