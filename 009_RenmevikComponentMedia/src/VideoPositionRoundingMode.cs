
namespace Renmevik.Component.Media
{
    /// <summary>
    /// How a video position is rounded to a frame or a field. VideoPositionHelper computes the
    /// field index for RoundToClosestFrame, RoundToClosestField, FloorFrame and CeilFrame; None
    /// leaves the position as it is. Floor (the players' name) is FloorFrame. The other values are read by the players.
    /// </summary>
    public enum VideoPositionRoundingMode
    {
        None,
        RoundToClosestFrame,
        RoundToClosestField,
        FloorFrame,
        CeilFrame,
        Default,
        Exact,
        ExactUp,
        Round,
        Rounded,
        Round3FPS,
        Nearest,
        Farthest,
        Upper,
        Forward,
        Backward,
        Fine,
        ToField,
        ToNearestField,
        ToBuffered,
        Floor = FloorFrame,
    }
}
