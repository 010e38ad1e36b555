/*
 * Holds the match playlists and the current one. ShowPlaylist switches playlists, and
 * IsCurrentMatchPlaylistViewModel tests a playlist against the current one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
	public interface IPlaylistListViewModel : IOrganizerModuleViewModel,
		INotifyPropertyChanged, IRefreshableViewModel, IServiceViewModel
	{
		/// <summary>
		/// This is a plain List, so adding or removing entries raises no change notification by
		/// itself.
		/// </summary>
		List<IMatchPlaylistViewModel> MatchPlaylistViewModelList { get; }
		IMatchPlaylistViewModel CurrentMatchPlaylistViewModel { get; }

		bool IsCurrentMatchPlaylistViewModel(IMatchPlaylistViewModel currentMatchPlaylistViewModel);
		void ShowPlaylist(IMatchPlaylistViewModel matchPlaylistViewModel);
	}
}
