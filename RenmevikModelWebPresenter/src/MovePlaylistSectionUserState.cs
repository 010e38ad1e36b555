/*
 * Bundles a playlist section with its old and new positions in one object. The constructor sets
 * the public fields, and they stay writable afterwards.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    public class MovePlaylistSectionUserState
    {
        public IPlaylistSection PlaylistSection;
        public int OldIndex;
        public int NewIndex;

        public MovePlaylistSectionUserState(IPlaylistSection playlistSection, int oldIndex, int newIndex)
        {
            PlaylistSection = playlistSection;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }
    }

}
