/*
 * A pie slice filled as a fan from the centre across points on the circle between the two angles.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// A filled circular sector (a pie slice) from the start angle to the end angle, in radians counter-clockwise.
    /// </summary>
    public class GlFilledArc2d : GlShape2d
    {
        private Vector2 m_center = Vector2.Invalid();
        private double m_radius;
        private double m_startAngle;
        private double m_endAngle;

        public void SetArc(Vector2 center, double radius, double startAngle, double endAngle)
        {
            // The fields keep the last values passed in, and SetDirty is called only when at least
            // one of them changes.
            if (center != m_center || radius != m_radius || startAngle != m_startAngle || endAngle != m_endAngle)
            {
                m_center = center;
                m_radius = radius;
                m_startAngle = startAngle;
                m_endAngle = endAngle;
                SetDirty();
            }
        }

        protected override void BuildVertices(List<float> vertices, List<float> distances)
        {
            // The radius is passed as both radii, so the ellipse is a circle. The rim points span
            // startAngle to endAngle, and the centre is the hub of the fan.
            AddFan(vertices, distances, m_center, GetEllipsePoints(m_center, m_radius, m_radius, m_startAngle, m_endAngle));
        }
    }
}
