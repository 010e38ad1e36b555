/*
 * Organizer modes. Browsing, value 0, is what an unset field holds.
 */
namespace Renmevik.ViewModel.Organizer
{
	public enum OrganizerModeEnum
	{
		Browsing,
		Navigation,
		Playlist,
		Favorite
	}
}
