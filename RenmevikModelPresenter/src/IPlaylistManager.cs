namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Holds the user's playlists.
    /// </summary>
    public interface IPlaylistManager
    {
        Renmevik.Library.Base.PlaylistList PlaylistList { get; }
    }
}
