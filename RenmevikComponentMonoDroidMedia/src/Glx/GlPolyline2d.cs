/*
 * A stroke through a list of points. It keeps a copy of the list and calls SetDirty only when the
 * new points differ element by element; its SamePoints helper is shared with GlConvexPolygon2d.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// A stroke through a list of points.
    /// </summary>
    public class GlPolyline2d : GlShape2d
    {
        private List<Vector2> m_points = new List<Vector2>();

        public void SetPoints(List<Vector2> points)
        {
            if (!SamePoints(points, m_points))
            {
                // A copy is kept so the caller can reuse its list without changing this shape.
                m_points = new List<Vector2>(points);
                SetDirty();
            }
        }

        protected override void BuildVertices(List<float> vertices, List<float> distances)
        {
            AddStroke(vertices, distances, m_points, false);
        }

        /// <summary>
        /// Lists count as the same when they have equal counts and every pair at the same index
        /// compares equal. So [a, b] and [b, a] differ, and two empty lists are the same.
        /// </summary>
        internal static bool SamePoints(List<Vector2> a, List<Vector2> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
