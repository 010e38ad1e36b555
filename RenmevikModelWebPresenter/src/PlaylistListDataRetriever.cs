/*
 * Fetches pages of playlists from the web service for a session. The three public methods differ
 * only in the SearchPlayListFlagEnum they pass to RetrievePlaylistList, which starts an
 * asynchronous search on one shared client. Results arrive later through the completion handler:
 * the page is run through the global presenter cache, then PresenterItemPlaylistListRetrieved is
 * raised with the items, total count and query token. Failures raise
 * PresenterItemPlaylistListError instead. Callers must subscribe to these events before
 * requesting, because the request methods return nothing.
 */
using System;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Model.WebPresenter
{
	public class PlaylistListDataRetriever: IPresenterItemPlaylistListDataRetriever
	{
		#region Fields

		private ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;
		private WebServiceClient m_webService;

		#endregion

		#region Constructors

		public PlaylistListDataRetriever(ICommonPresenterDataGlobalCache presenterDataGlobalCache)
		{
			m_presenterDataGlobalCache = presenterDataGlobalCache;
		}

		#endregion

		#region IPresenterItemPlaylistListDataRetriever Members

		public void RetrieveUserStaticPlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, QueryToken queryToken = null, string searchString = null, long? poolId = null)
		{
			RetrievePlaylistList(sessionManager, startindex, endindex, order, SearchPlayListFlagEnum.StaticPlaylist, queryToken, searchString, poolId);
		}

		public void RetrieveUserSmartPlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, QueryToken queryToken = null, string searchString = null, long? poolId = null)
		{
			RetrievePlaylistList(sessionManager, startindex, endindex, order, SearchPlayListFlagEnum.SmartPlaylist, queryToken, searchString, poolId);
		}

		public void RetrieveUserPlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, QueryToken queryToken = null, string searchString = null, long? poolId = null)
		{
			RetrievePlaylistList(sessionManager, startindex, endindex, order, SearchPlayListFlagEnum.SmartStaticPlaylist, queryToken, searchString, poolId);
		}

		/// <summary>
		/// Retrieves Playlist list from service
		/// </summary>
		protected void RetrievePlaylistList(ISessionManager sessionManager, int startindex, int endindex, PlaylistSortOrder order, SearchPlayListFlagEnum targetPlayList, QueryToken queryToken = null, string searchString = null, long? poolId = null)
		{
			// Concurrent requests share this client, and each response is told apart by the query
			// token the handler reads back from e.UserState.
			WebServiceClient service = GetInnerWebServiceInstance();

			// startindex and endindex set the page window. The service's TotalCount reports the
			// full match count, so callers can page further.
			service.SearchPlayListAsync(startindex, endindex, targetPlayList, searchString, poolId, ToServicePlaylistSortOrder(order), sessionManager.SecurityToken, queryToken);
		}

		public event Renmevik.Model.Session.DataAccessorErrorHandler PresenterItemPlaylistListError;

		public event PresenterItemPlaylistListRetrievedHandler PresenterItemPlaylistListRetrieved;

		#endregion

		#region

		private WebServiceClient GetInnerWebServiceInstance()
		{
			// The client and its completion subscription are created once; subscribing on every
			// request would raise each retrieval event several times.
			if (m_webService == null)
			{
				m_webService = WebServiceClient.Create();

				m_webService.SearchPlayListCompleted += new EventHandler<AsyncCompletedEventArgs<PlaylistInfoListPage>>(OnWebServiceSearchPlayListCompleted);
			}

			return m_webService;
		}

		private PlayListSortOrderEnum ToServicePlaylistSortOrder(PlaylistSortOrder order)
		{
			// Values not listed fall to ID through default. Unqualified and ascending variants
			// share one service value, and IdDescending maps to TimestampDesc.
			switch (order)
			{
				case PlaylistSortOrder.Id:
				default:
					return PlayListSortOrderEnum.ID;
				case PlaylistSortOrder.Name:
				case PlaylistSortOrder.NameAscending:
					return PlayListSortOrderEnum.Name;
				case PlaylistSortOrder.IdDescending:
					return PlayListSortOrderEnum.TimestampDesc;
				case PlaylistSortOrder.NameDescending:
					return PlayListSortOrderEnum.NameDesc;
				case PlaylistSortOrder.CreationDate:
				case PlaylistSortOrder.CreationDateAscending:
					return PlayListSortOrderEnum.CreationDate;
				case PlaylistSortOrder.CreationDateDescending:
					return PlayListSortOrderEnum.CreationDateDesc;
			}
		}

		#endregion

		#region Event Handlers

		private void OnWebServiceSearchPlayListCompleted(object sender, AsyncCompletedEventArgs<PlaylistInfoListPage> e)
		{
			// On error, returns without reading e.Result, so no retrieval event follows.
			if (e.Error != null)
			{
				NotifyError(e.Error);
				return;
			}

			// The UserState cast assumes the value is a QueryToken or null.
			HandleRetrievedPlaylistList(e.Result, (QueryToken)e.UserState);
		}

		private void HandleRetrievedPlaylistList(PlaylistInfoListPage page, QueryToken queryToken)
		{
			// Passes the raw PlaylistInfoList through the global cache, and the cache's returned
			// presenter items are what listeners receive.
			var result = m_presenterDataGlobalCache.UpdateOrCreatePresenterItemPlaylistList(page.PlaylistInfoList);

			NotifyRetrieval(result.ToArray(), page.TotalCount, queryToken);
		}

		private void NotifyRetrieval(IPlaylistBase[] list, long totalCount, QueryToken queryToken)
		{
			PresenterItemPlaylistListRetrieved?.Invoke(list, totalCount, queryToken);
		}

		private void NotifyError(Exception ex)
		{
			// With no subscriber, the error is dropped; NotifyRetrieval likewise does nothing
			// without listeners.
			if (PresenterItemPlaylistListError != null)
			{
				PresenterItemPlaylistListError(ex);
			}
		}

		#endregion
	}
}
