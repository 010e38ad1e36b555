/*
 * Search view model that also filters playlists by PlaylistKind, with a Can check for each kind.
 * All covers both kinds.
 */
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
	public interface IPlaylistSearchViewModel : INotifyPropertyChanged,
		ISearchViewModel
    {
        PlaylistKind Kind { get; }

        bool CanSearchKind(PlaylistKind kind);
        void SearchKind(PlaylistKind kind);
	}
}
