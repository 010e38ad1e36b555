/*
 * Keeps an ellipse's centre and radii and builds its outline as a stroke of triangles, rebuilt
 * only when SetEllipse gets new values.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// The outline of an ellipse.
    /// </summary>
    public class GlEllipse2d : GlShape2d
    {
        private Vector2 m_center = Vector2.Invalid();
        private double m_radiusX;
        private double m_radiusY;

        public void SetEllipse(Vector2 center, double radiusX, double radiusY)
        {
            // Only a changed centre or radius marks the shape dirty, so setting the same ellipse
            // again keeps the built vertices.
            if (center != m_center || radiusX != m_radiusX || radiusY != m_radiusY)
            {
                m_center = center;
                m_radiusX = radiusX;
                m_radiusY = radiusY;
                SetDirty();
            }
        }

        protected override void BuildVertices(List<float> vertices, List<float> distances)
        {
            // A full turn gives ceil(1 × 64) = 64 steps: 65 points and 64 stroke segments.
            List<Vector2> points = GetEllipsePoints(m_center, m_radiusX, m_radiusY, 0, 2 * System.Math.PI);
            // the last point repeats the first: the stroke closes on its own
            AddStroke(vertices, distances, points, false);
        }
    }
}
