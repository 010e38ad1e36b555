using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A sector of a static playlist: a segment as the playlist shows it, with the reference it
    /// was added under.
    /// </summary>
    public interface IStaticPlaylistSector : IPlaylistSector
    {
        DCPReference OriginalReference { get; set; }
    }
}
