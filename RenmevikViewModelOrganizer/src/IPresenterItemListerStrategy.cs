using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Strategy that fetches and pages presenter items and handles expanding, collapsing and
	/// selecting them.
	/// </summary>
	public interface IPresenterItemListerStrategy : INotifyPropertyChanged
	{
		IList<IPresenterItem> PresenterItemList { get; }
		long TotalItemCount { get; }
		ISessionManager SessionManager { get; set; }
		ILocationManager LocationManager { get; set; }

		/// <summary>
		/// StartIndex and EndIndex bound the page being fetched and are counted in the same long
		/// range as TotalItemCount.
		/// </summary>
		long StartIndex { get; set; }
		long EndIndex { get; set; }
		/// <summary>
		/// Token of the most recent fetch, so results from older queries can be recognised.
		/// </summary>
		QueryToken CurrentRetrieveToken { get; }
		void Refresh(SearchContext searchContext);
		bool CanRefresh(SearchContext searchContext);
		void Expand(DCPReference reference);
		bool CanExpand(DCPReference reference);
		void ToggleExpand(IPresenterItem item);
		bool CanToggleExpand(IPresenterItem item);
		void ExpandAll();
		bool CanExpandAll();
		void CollapseAll();
		bool CanCollapseAll();
		void Reset();
		void SelectAll();
		bool CanSelectAll();
		void DeselectAll();
		bool CanDeselectAll();

		/// <summary>
		/// For re-initialisation : needed in RCP, to be able to reload the video in case of 
		/// modifications (by another user, by the same one from another client...) done in the 
		/// meantime.
		/// </summary>
		void ClearDataRetrieverCache();
	}
}
