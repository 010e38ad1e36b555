namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Java.Nio;
    using Renmevik.Component.MonoDroidMedia.Glx;
    using Renmevik.Math;

    /// <summary>
    /// The vertices and texture coordinates of a shape drawn as a triangle strip. A RECT is four
    /// vertices; setRect places them on a rectangle (top of the rectangle at texture v = 1, as GL
    /// textures start at the bottom row).
    /// </summary>
    public class Drawable2d
    {
        public enum Prefab
        {
            RECT
        }

        private const int CoordsPerVertex = 2;

        private static readonly float[] RectTexCoords =
        {
            0.0f, 0.0f,     // bottom left
            1.0f, 0.0f,     // bottom right
            0.0f, 1.0f,     // top left
            1.0f, 1.0f      // top right
        };

        private Prefab m_prefab;
        private float[] m_vertices;
        private FloatBuffer m_vertexArray;
        private FloatBuffer m_texCoordArray;
        private Rect2 m_rect = Rect2.Invalid();

        public Drawable2d(Prefab prefab)
        {
            m_prefab = prefab;
            m_vertices = new float[] { -1, -1, 1, -1, -1, 1, 1, 1 };
            m_vertexArray = GlUtil.createFloatBuffer(m_vertices);
            m_texCoordArray = GlUtil.createFloatBuffer(RectTexCoords);
        }

        /// <summary>
        /// Moves the rectangle's vertices onto rect (P00 its top left, P11 its bottom right).
        /// </summary>
        public void setRect(Rect2 rect)
        {
            if (rect == m_rect)
            {
                return;
            }
            m_rect = rect;

            float left = (float)rect.P00.X, top = (float)rect.P00.Y;
            float right = (float)rect.P11.X, bottom = (float)rect.P11.Y;
            m_vertices = new float[] { left, bottom, right, bottom, left, top, right, top };
            m_vertexArray = GlUtil.createFloatBuffer(m_vertices);
        }

        public Prefab Shape
        {
            get { return m_prefab; }
        }

        public float[] Vertices
        {
            get { return m_vertices; }
        }

        public FloatBuffer getVertexArray()
        {
            return m_vertexArray;
        }

        public FloatBuffer getTexCoordArray()
        {
            return m_texCoordArray;
        }

        public int getVertexCount()
        {
            return m_vertices.Length / CoordsPerVertex;
        }

        public int getCoordsPerVertex()
        {
            return CoordsPerVertex;
        }

        public int getVertexStride()
        {
            return CoordsPerVertex * GlUtil.SizeOfFloat;
        }

        public int getTexCoordStride()
        {
            return 2 * GlUtil.SizeOfFloat;
        }
    }
}
