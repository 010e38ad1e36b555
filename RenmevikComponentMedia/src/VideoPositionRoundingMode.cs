
namespace Renmevik.Component.Media
{
    /// <summary>
    /// How a video position is rounded to a frame or a field. VideoPositionHelper computes the
    /// field index for RoundToClosestFrame, RoundToClosestField, FloorFrame and CeilFrame; None
    /// leaves the position as it is. The players' names for them: Floor is FloorFrame; a cue-in Nearest
    /// and a cue-out Farthest (away from the cue-in) are the closest and the next frame; Round, Fine,
    /// ToField, ToNearestField and ToBuffered the closest field, Round3FPS (Round at high frame rates) the
    /// closest frame; Exact and ExactUp (the bounds of the frame shown) FloorFrame and CeilFrame; Default (a
    /// frame step's target, already a field) the closest field; Rounded the closest frame; Upper and Forward (a
    /// sector's frame-aligned cue-in) CeilFrame; Backward (a section's cue-in) FloorFrame.
    /// </summary>
    public enum VideoPositionRoundingMode
    {
        None,
        RoundToClosestFrame,
        RoundToClosestField,
        FloorFrame,
        CeilFrame,
        Floor = FloorFrame,
        Nearest = RoundToClosestFrame,
        Farthest = CeilFrame,
        Round = RoundToClosestField,
        Round3FPS = RoundToClosestFrame,
        Fine = RoundToClosestField,
        ToField = RoundToClosestField,
        ToNearestField = RoundToClosestField,
        ToBuffered = RoundToClosestField,
        Exact = FloorFrame,
        ExactUp = CeilFrame,
        Default = RoundToClosestField,
        Rounded = RoundToClosestFrame,
        Upper = CeilFrame,
        Forward = CeilFrame,
        Backward = FloorFrame,
    }
}
