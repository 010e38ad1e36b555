/*
 * A convex polygon filled as a triangle fan from its first point, rebuilt only when the point list
 * changes.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// A filled convex polygon (a fan from its first point).
    /// </summary>
    public class GlConvexPolygon2d : GlShape2d
    {
        private List<Vector2> m_points = new List<Vector2>();

        public void SetPoints(List<Vector2> points)
        {
            if (!GlPolyline2d.SamePoints(points, m_points))
            {
                // Copies the list so that later changes to the caller's list do not alter the
                // shape unnoticed.
                m_points = new List<Vector2>(points);
                SetDirty();
            }
        }

        protected override void BuildVertices(List<float> vertices, List<float> distances)
        {
            // Fewer than three points enclose no area, so no vertices are added. With points a, b,
            // c and d, the fan centre is a and the rim is b, c, d.
            if (m_points.Count < 3)
            {
                return;
            }
            AddFan(vertices, distances, m_points[0], m_points.GetRange(1, m_points.Count - 1));
        }
    }
}
