using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using System;
using System.Collections.Generic;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Sortable and selectable list of presenter items with a layout and a current item.
	/// </summary>
	public interface IPresenterItemListerViewModel : IContentListerWithSortingViewModel, IContentListerWithPagingViewModel,
	IContentListerLayoutViewModel, IPresenterItemSelectionViewModel
	{
		IList<IPresenterItem> PresenterItemList { get; }
		long TotalItemCount { get; }

		/// <summary>
		/// Indicates whether "PresenterItemList.Count = 0", "TotalItemCount = 0", etc.
		/// </summary>
		bool HasNoItem { get; }

		/// <summary>
		/// Whether the view should display sorting and paging.
		/// This depends on "CanSort" and "CanPage"
		/// </summary>
		bool ShowSortingOrPaging { get; }

		/// <summary>
		/// Sets the "current" presenter item, that is to say the presenter item "focused" by the mouse, for instance
		/// </summary>
		IPresenterItem CurrentItem { get; set; }

		/// <summary>
		/// Sets the index of the "current" presenter item, if any, to allow 'Next' or 'Previous' selection, for instance
		/// </summary>
		int CurrentItemIndex { get; set; }

		/// <summary>
		/// Indicates whether this presenter item list has an always-present "current" item, of which its "DCPref" can be used to set the current search context
		/// </summary>
		bool HasAlwaysCurrentItem { get; set; }

		/// <summary>
		/// Indicates whether this presenter item list should track the revision and search it in changes
		/// when a search is done
		/// </summary>
		bool SearchInContext { get; set; }

		/// <summary>
		/// Indicates whether a refresh is being done, that is to say "Refresh" has been called but
		/// the task is not finished yet
		/// </summary>
		bool IsRefreshing { get; }

		/// <summary>
		/// The presenter context is needed before items can be fetched.
		/// </summary>
		void InitPresenterContext(IPresenterContext presenterContext);

		/// <summary>
		/// Gets the next presenter item to the given one
		/// </summary>
		/// <param name="reference">Reference of the presenter item</param>
		/// <returns>The next presenter item</returns>
		IPresenterItem GetNextPresenterItem(DCPReference reference);

		/// <summary>
		/// Gets the next presenter item to the given one (Asynchronous call). Result is passed by the event GetNextPresenterItemCompleted
		/// </summary>
		/// <param name="reference">Reference of the presenter item</param>
		void GetNextPresenterItemAsync(DCPReference reference);

		/// <summary>
		/// Called when GetNextPresenterItemAsync is completed
		/// </summary>      
		event EventHandler<Common.EventArgs<IPresenterItem>> GetNextPresenterItemCompleted;

		/// <summary>
		/// IsLastPresenterItem looks at the whole result, while IsLastPresenterItemOnPage looks
		/// only at the loaded page, so an item can be last on its page without being last overall.
		/// </summary>
		bool IsLastPresenterItem(DCPReference reference);

		bool IsLastPresenterItemOnPage(DCPReference reference);

		/// <summary>
		/// Returns true if the given reference is in PresenterItemList.
		/// </summary>
		/// <param name="reference">Reference to check</param>
		/// <returns>True if the reference is in PresenterItemList, false otherwise</returns>
		bool IsPresenterItemInList(DCPReference reference);

		/// <summary>
		/// Return the index in PresenterItemList of the given reference.
		/// </summary>
		/// <param name="reference"></param>
		/// <returns>The index in PresenterItemList of the given reference, -1 if the reference is not in PresenterItemList</returns>
		int GetPresenterItemIndexInList(DCPReference reference);
	}
}
