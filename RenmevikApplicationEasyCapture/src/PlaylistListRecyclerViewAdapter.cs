/*
 * Binds a list of playlist items to RecyclerView rows and reports taps. Assigning a different list
 * to PlaylistList refreshes every row, and a null list shows no rows. Each view holder gets a
 * click callback with its position, which OnItemClicked checks against the current list before
 * raising PlaylistClicked with the item cast to IPlaylistBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Android.Views;

using Renmevik.Model.Presenter;

using AndroidX.RecyclerView.Widget;

namespace Renmevik.Application.EasyCapture
{
	class PlaylistListRecyclerViewAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
	{

		#region Events
		public event EventHandler<IPlaylistBase> PlaylistClicked;
		#endregion

		public PlaylistListRecyclerViewAdapter()
		{
		}


		private IList<IPresenterItem> m_playlistList;
		public IList<IPresenterItem> PlaylistList
		{
			get { return m_playlistList; }
			set
			{ 
				if (m_playlistList == value)
					return;
				m_playlistList = value;
				this.NotifyDataSetChanged();
			}
		}

		public override int ItemCount
		{
			get
			{ 
				if (m_playlistList == null)
					return 0;
				return m_playlistList.Count;
			}
		}

		public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
		{
			IPlaylistBase presenterItem = null;
			PlaylistListItemViewHolder vh = holder as PlaylistListItemViewHolder;

			if (m_playlistList != null)
			{
				// A position past the end of the list binds null to the holder instead of
				// throwing.
				if (m_playlistList.Count > position)
					presenterItem = (IPlaylistBase)m_playlistList[position];
			}

			vh.Playlist = presenterItem;
		}

		public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.playlist_list_item, parent, false);

			var vh = new PlaylistListItemViewHolder(v, OnItemClicked);
			return vh;
		}


		private void OnItemClicked(int position)
		{

			if (m_playlistList == null)
				return;
			// Taps reported for a stale or negative position, such as -1, are ignored.
			if (position < 0 || m_playlistList.Count <= position)
				return;

			PlaylistClicked?.Invoke(this, (IPlaylistBase)m_playlistList[position]);

		}


	}
}
