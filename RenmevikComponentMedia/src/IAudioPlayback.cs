
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The sound of a player.
    /// </summary>
    public interface IAudioPlayback
    {
        double Volume { get; set; }
        bool IsMute { get; set; }
        void ToggleVolumeOnOff();
    }
}
