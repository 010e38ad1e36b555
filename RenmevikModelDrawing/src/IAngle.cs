using System;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
    /// <summary>
    /// Anchor type
    /// </summary>
    public enum AnchorType
    {
        Square,
        Round
    }

    /// <summary>
    /// Determines a cursor displayed when hitting a center anchor
    /// </summary>
    public enum AnchorCursor
    {
        Standard,
        Horizontal,
        Vertical,
        NE_SW,
        NW_SE
    }

    /// <summary>
    /// Determines textual places around angle
    /// </summary>
    public enum AngleTextPlacementEnum
    {
        InsideArc,
        OutsideArc,
        Smart
    }

    /// <summary>
    /// Angle Type
    /// </summary>
    public enum AngleTypeEnum
    {
        AbsoluteSmall,
        AbsoluteBig,
        SignedSmall,
        SignedBig
    }

    /// <summary>
    /// P1 is passed along with P0 and P2 and moved by the same offset.
    /// </summary>
    public interface IAngle : IShape
    {
        IData<Math.Vector2> P0 { get; set; }
        IData<Math.Vector2> P1 { get; set; }
        IData<Math.Vector2> P2 { get; set; }

        AngleTypeEnum AngleType { get; set; }

        /// <summary>
        /// Arc sizes used when the angle is drawn.
        /// </summary>
        double RelativeArcRadius { get; set; }
        double MaxArcRadius { get; set; }

        TextAttribute TextAttribute { get; set; }
        AngleTextPlacementEnum AngleTextPlacement { get; set; }

        /// <summary>
        /// Returns the angle size, start and end angle
        /// Angle is between zero and Pi
        /// Startangle is relative to 3 o'clock, and incremented CCW
        /// </summary>
        double GetAngle(DataTime t, out double startAngle, out double endAngle);
    }
}
