
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The settings of a player.
    /// </summary>
    public interface IVideoPlayerSettings
    {
        void SetPlayerPoolSettings(PreviewSource previewSource);
    }
}
