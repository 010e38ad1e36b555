
namespace Renmevik.Component.Media
{
    /// <summary>
    /// What the player does after a position is set: keep its play state, play, pause or not play.
    /// </summary>
    public enum SetPositionPlayMode
    {
        None,
        KeepPlayMode,
        Play,
        Pause,
        NoPlay,
        CuePaused,
    }
}
