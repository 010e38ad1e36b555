using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A sector of a static playlist: the playlist item of the server it shows.
    /// </summary>
    public interface IStaticPlaylistItemBasicOwner
    {
        StaticPlaylistItemBasic StaticPlaylistItemBasic { get; }
    }
}
