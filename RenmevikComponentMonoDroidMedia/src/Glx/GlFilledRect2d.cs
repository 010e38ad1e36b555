/*
 * A rectangle filled as a fan from corner P00 through P10, P11 and P01, giving two triangles;
 * SetDirty is called only when SetRect gets a different rectangle.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using System.Collections.Generic;
    using Renmevik.Math;

    /// <summary>
    /// A filled rectangle (two triangles).
    /// </summary>
    public class GlFilledRect2d : GlShape2d
    {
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
            // The corners are listed in order around the rectangle, so the two fan triangles share
            // the P00 to P11 diagonal.
            AddFan(vertices, distances, m_rect.P00, new[] { m_rect.P10, m_rect.P11, m_rect.P01 });
        }
    }
}
