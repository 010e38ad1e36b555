/*
 * A straight stroke between two points, built through AddStroke; SetDirty is called only when
 * either end point changes.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// A straight stroke from one point to another.
    /// </summary>
    public class GlLine2d : GlShape2d
    {
        private Vector2 m_p0 = Vector2.Invalid();
        private Vector2 m_p1 = Vector2.Invalid();

        public void SetLine(Vector2 p0, Vector2 p1)
        {
            if (p0 != m_p0 || p1 != m_p1)
            {
                m_p0 = p0;
                m_p1 = p1;
                SetDirty();
            }
        }

        protected override void BuildVertices(List<float> vertices, List<float> distances)
        {
            // The two ends are stroked as a two-point point list, just as GlPolyline2d strokes its
            // own list.
            AddStroke(vertices, distances, new[] { m_p0, m_p1 }, false);
        }
    }
}
