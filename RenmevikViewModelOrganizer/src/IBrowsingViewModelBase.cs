using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Browsing part of an organizer: the presenter item lister it shows, and the walk through its
	/// items (next item, last item) that players use.
	/// </summary>
	public interface IBrowsingViewModelBase : IRefreshableViewModel, IEditableViewModel, INotifyPropertyChanged
	{
		IPresenterItemListerViewModel PresenterItemListerViewModel { get; }
		IQueryManager QueryManager { get; }

		/// <summary>
		/// The collection the browsing is in (the location of the presenter context); null: none.
		/// </summary>
		IPresenterItemCollection PresenterItemCollection { get; set; }

		IPresenterItem GetNextPresenterItem(DCPReference reference);
		void GetNextPresenterItemAsync(DCPReference reference);
		event EventHandler<EventArgs<IPresenterItem>> GetNextPresenterItemCompleted;
		bool IsLastPresenterItem(DCPReference reference);
		bool IsLastPresenterItemOnPage(DCPReference reference);
		bool IsPresenterItemInList(DCPReference reference);
	}
}
