/*
 * Exposes one named playlist of matches as a match lister. It adds an int count and
 * reference-based first, last and next lookups for stepping through its matches in order.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
	public interface IMatchPlaylistViewModel : IPresenterItemMatchListerViewModel
	{
		string PlaylistName { get; }
		bool IsCurrent { get; }

		int PresenterItemMatchCount { get; }
		bool IsFirstPresenterItemMatch(DCPReference matchRef);
		bool IsLastPresenterItemMatch(DCPReference matchRef);
		IPresenterItemMatch GetFirstPresenterItemMatch();
		IPresenterItemMatch GetNextPresenterItemMatch(DCPReference matchRef);
	}
}
