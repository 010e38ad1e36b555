
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The platform view that holds an audio player.
    /// </summary>
    public interface IAudioPlayerContainer
    {
    }
}
