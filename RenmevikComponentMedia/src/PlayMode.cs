
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The play mode of a core player.
    /// </summary>
    public enum PlayMode
    {
        Default,
    }
}
