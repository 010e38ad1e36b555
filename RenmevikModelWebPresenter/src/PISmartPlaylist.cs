using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// A smart playlist must have its search query before item pages can be loaded, so the query is
	/// fetched on the first request.
	/// </summary>
	public class PISmartPlaylist : Renmevik.Model.PresenterCommon.PISmartPlaylist, ISmartPlaylist
	{
		#region Fields
		private SmartPlayList m_smartPlayList;
		private PlaylistGrowPosition m_pendingGrowPosition;

		#endregion

		#region Constructors

		public PISmartPlaylist(PlayListBasicInfo playlistBasicInfo)
			: base(playlistBasicInfo)
		{
		}

		#endregion

		#region OVERRIDDEN METHODS

		/// <summary>
		/// Retrieves the next item page allowing multiple concurrent retrievals.
		/// </summary>
		protected override void RetrieveNextItemPageAsync(PlaylistGrowPosition growPosition)
		{
			//When dynamic loading an item in the list, we should rely on the retrieved SearchContext.
			//This is likely to avoid issues when another (smart) search is performed during the loading process.
			if (this.SearchContext != null)
			{
				// When the context is already known, the page is loaded with it and no new query
				// is fetched.
				base.RetrieveNextItemPageAsync(growPosition);
                return;
			}

            //If the SearchContext is not yet retrieved, we retrieve it and store the growPosition for later use.
			m_pendingGrowPosition = growPosition;

			// Each fetch uses a new client and subscribes a new handler.
			var service = WebServiceClient.Create();

			service.GetSmartPlaylistInfoCompleted += (s, e) =>
			{
				m_pendingGrowPosition = growPosition;
				service_GetSmartPlaylistInfoCompleted(s, e);
			};

			service.GetSmartPlaylistInfoAsync(m_playlistBasicInfo.Id, null);
			
		}

		private void service_GetSmartPlaylistInfoCompleted(object sender, AsyncCompletedEventArgs<Renmevik.Library.Base.SmartPlayList> e)
		{
			var exc = ErrorHelper.ValidateDataServiceWCFClientResult<SmartPlayList>(e);
			// When the fetch fails, no page is loaded and the pending grow is reported as failed.
			if (exc == null)
			{
				m_smartPlayList = e.Result;
				if (m_smartPlayList?.Query?.Context != null)
				{
					m_channelId = m_smartPlayList.Query.Context.PoolId;
					m_collectionId = m_smartPlayList.Query.Context.CollectionId;
				}
				//Setting SearchContext used to query the list.
				m_searchContext = m_smartPlayList?.Query?.SearchContext;
				// Loads the pending page even when the result carries no search context.
				base.RetrieveNextItemPageAsync(m_pendingGrowPosition);

			}
			else
			{
				NotifyGrowFailed();
			}
		}
		#endregion
	}
}
