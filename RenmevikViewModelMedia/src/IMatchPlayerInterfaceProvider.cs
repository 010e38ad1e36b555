using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// The interfaces of a document player that plays library documents (matches); a match
    /// player view model hands it out when its player provides it.
    /// </summary>
    public interface IMatchPlayerInterfaceProvider : IVideoPlayerInterfaceProvider
    {
    }
}
