/*
 * Gives a rectangle's outline as one stroke through its four corners; SetRect marks the shape
 * dirty only when the rectangle actually changes.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// The outline of a rectangle.
    /// </summary>
    public class GlRect2d : GlShape2d
    {
        /// <summary>
        /// Starts as Rect2.Invalid(), so the first real rectangle always counts as a change.
        /// </summary>
        private Rect2 m_rect = Rect2.Invalid();

        public void SetRect(Rect2 rect)
        {
            if (rect != m_rect)
            {
                m_rect = rect;
                SetDirty();
            }
        }

        protected override void BuildVertices(List<float> vertices, List<float> distances)
        {
            AddStroke(vertices, distances, new[] { m_rect.P00, m_rect.P10, m_rect.P11, m_rect.P01 }, true);
        }
    }
}
