
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Recovery action run by the player after a media failure.
    /// </summary>
    public delegate void MediaFailedRecoveryHandler();
}
