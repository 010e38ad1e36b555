/*
 * Runs in a fixed order: InitPresenterContext hooks a retriever to the context, DisplayContent
 * sends a request tagged with a new token and marks the lister busy, and the retriever's event
 * later hands back the playlists. The answer handler stores the list and its total through
 * SetList, which raises the notices for everything bound to them. ClearContent and Reset go
 * through the same SetList to drop back to having no data. The token field is the only link
 * between a request and its answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Lists the playlists of the signed-in user's channels through the context's playlist list
	/// retriever: of the kind and text its search view model holds, in its sorting view model's
	/// order. Each search, kind or order change lists them again; an answer is taken only when it
	/// carries the token of the latest request.
	/// </summary>
	public class PlaylistPresenterItemListerViewModel : ContentListerWithPagingViewModel, IPlaylistPresenterItemListerViewModel
	{
		/// <summary>
		/// The playlists asked for at once (the list is not paged).
		/// </summary>
		private const int MaxPlaylistCount = 1000;

		#region Fields

		private IPresenterContext m_presenterContext;
		private IPresenterItemPlaylistListDataRetriever m_dataRetriever;
		/// <summary>
		/// Replaced by every DisplayContent, so answers to earlier requests stop matching it.
		/// </summary>
		private QueryToken m_queryToken;
		/// <summary>
		/// Null means no data yet, which HasContentData reports; it is always replaced whole by
		/// SetList, never edited.
		/// </summary>
		private List<IPresenterItem> m_presenterItemList;
		private long m_totalItemCount;

		#endregion Fields

		public PlaylistPresenterItemListerViewModel()
		{
			SearchViewModel = new PlaylistSearchViewModel(this);
			SortingViewModel = new PlaylistSortingViewModel(this);
		}

		#region IPlaylistPresenterItemListerViewModel Members

		public IPlaylistSearchViewModel SearchViewModel { get; private set; }

		public IPlaylistSortingViewModel SortingViewModel { get; private set; }

		public void InitPresenterContext(IPresenterContext presenterContext)
		{
			// Unhooks the previous retriever so its late answers cannot reach this lister after
			// the context changes.
			if (m_dataRetriever != null)
			{
				m_dataRetriever.PresenterItemPlaylistListRetrieved -= DataRetriever_ListRetrieved;
				m_dataRetriever.PresenterItemPlaylistListError -= DataRetriever_Error;
			}

			m_presenterContext = presenterContext;
			// A new retriever is made for each context, and both of its events are hooked before
			// any request can be sent.
			m_dataRetriever = presenterContext.PresenterItemRetrieverFactory.CreatePresenterItemPlaylistListDataRetriever();
			m_dataRetriever.PresenterItemPlaylistListRetrieved += DataRetriever_ListRetrieved;
			m_dataRetriever.PresenterItemPlaylistListError += DataRetriever_Error;
		}

		public IList<IPresenterItem> PresenterItemList
		{
			get { return m_presenterItemList; }
		}

		public long TotalItemCount
		{
			get { return m_totalItemCount; }
		}

		#endregion

		#region ContentListerViewModel Members

		public override bool HasContentData
		{
			get { return m_presenterItemList != null; }
		}

		public override int ContentCount
		{
			get { return m_presenterItemList == null ? 0 : m_presenterItemList.Count; }
		}

		public override void DisplayContent()
		{
			// Before InitPresenterContext, or without a session manager, nothing is requested and
			// IsRetrievingData is left unchanged.
			if (m_dataRetriever == null || m_presenterContext.SessionManager == null)
			{
				return;
			}

			m_queryToken = QueryTokenGenerator.GenerateNewQueryToken();
			IsRetrievingData = true;
			// An empty search text is passed to the retriever as null.
			string searchString = string.IsNullOrEmpty(SearchViewModel.StringToSearch) ? null : SearchViewModel.StringToSearch;
			switch (SearchViewModel.Kind)
			{
				case PlaylistKind.Static:
					// The range passed is 0 to MaxPlaylistCount - 1, that is 0 to 999, in the
					// order the sorting view model holds.
					m_dataRetriever.RetrieveUserStaticPlaylistList(m_presenterContext.SessionManager, 0, MaxPlaylistCount - 1, SortingViewModel.SortOrder, m_queryToken, searchString);
					break;
				case PlaylistKind.Smart:
					m_dataRetriever.RetrieveUserSmartPlaylistList(m_presenterContext.SessionManager, 0, MaxPlaylistCount - 1, SortingViewModel.SortOrder, m_queryToken, searchString);
					break;
				// All, and any kind other than Static and Smart, lists every playlist.
				default:
					m_dataRetriever.RetrieveUserPlaylistList(m_presenterContext.SessionManager, 0, MaxPlaylistCount - 1, SortingViewModel.SortOrder, m_queryToken, searchString);
					break;
			}
		}

		public override void ClearContent()
		{
			// A null list with a total of 0 brings back the state from before the first answer.
			SetList(null, 0);
		}

		public override void Reset()
		{
			ClearContent();
		}

		#endregion

		#region Event handlers

		private void SetList(List<IPresenterItem> list, long totalCount)
		{
			m_presenterItemList = list;
			m_totalItemCount = totalCount;
			RaisePropertyChanged("PresenterItemList");
			RaisePropertyChanged("TotalItemCount");
			RaisePropertyChanged("ContentCount");
		}

		private void DataRetriever_ListRetrieved(IPlaylistBase[] playlists, long totalCount, QueryToken queryToken)
		{
			// A stale answer is dropped, and IsRetrievingData stays true until the latest request
			// answers.
			if (queryToken != m_queryToken)
			{
				return;
			}

			IsRetrievingData = false;
			// Each playlist must also be an IPresenterItem, otherwise Cast throws while the list
			// is built; the total is the retriever's and can exceed the list's length.
			SetList(playlists.Cast<IPresenterItem>().ToList(), totalCount);
		}

		private void DataRetriever_Error(Exception exception)
		{
			// Ends the busy state but keeps the list from the last good answer.
			IsRetrievingData = false;
			if (SystemUIHandler != null)
			{
				SystemUIHandler.ReportException(exception);
			}
		}

		#endregion
	}
}
