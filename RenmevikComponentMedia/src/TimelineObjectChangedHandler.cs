
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The timeline object with this id changed its duration by deltaDuration.
    /// </summary>
    public delegate void TimelineObjectChangedHandler(string id, long deltaDuration);
}
