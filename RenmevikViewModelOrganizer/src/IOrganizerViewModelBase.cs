/*
 * Common base for organizer view models. It exposes browsing, search, the query manager and the
 * presenter context, takes its setup through Init, binds commands through ICommandBinding, and is
 * IDisposable, so owners dispose it when done.
 */
using Renmevik.Model.Presenter;
using Renmevik.Windows.Input;
using Renmevik.ViewModel.Session;
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	public interface IOrganizerViewModelBase : IRefreshableViewModel, IServiceViewModel, IEditableViewModel,
	IMainViewModel, ICommandBinding, INotifyPropertyChanged, IDisposable
	{
		IBrowsingViewModelBase BrowsingViewModel { get; }
		ISearchViewModel SearchViewModel { get; }
		IQueryManager QueryManager { get; }
		IPresenterContext PresenterContext { get; }
		void Init(OrganizerInitParams organizerInitParams);
    }
}
