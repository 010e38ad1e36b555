/*
 * Holds a segment as its two end points and a validity flag, read and written through an index of
 * 0 or 1.
 */
using System;

namespace Renmevik.Math
{
    /// <summary>
    /// A segment between two points; [0] is where it starts, [1] where it ends.
    /// </summary>
    public struct Line2
    {
        Vector2 m_v0;
        Vector2 m_v1;
        /// <summary>
        /// Only the two-point constructor sets this true; a default Line2 starts invalid.
        /// </summary>
        bool m_isValid;

        public Line2(Vector2 v0, Vector2 v1)
        {
            m_v0 = v0;
            m_v1 = v1;
            m_isValid = true;
        }
        public bool IsValid
        {
            get { return m_isValid; }
            set { m_isValid = value; }
        }
        public Vector2 this[int i]
        {
            get
            {
                if (i == 0) return m_v0;
                if (i == 1) return m_v1;
                // Any index other than 0 or 1 reads as an invalid point instead of throwing.
                return Vector2.Invalid();
            }
            set
            {
                // Writing any other index changes nothing.
                if (i == 0) m_v0 = value;
                if (i == 1) m_v1 = value;
            }
        }
    }
}
