namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Java.Nio;
    using Renmevik.Math;

    /// <summary>
    /// Textured quads of one texture (an image, or the glyphs of one font atlas), two triangles
    /// each. ResizeBuffers sets how many quads it holds and empties it; AddRect appends one;
    /// UpdateBuffers(dest, tex) sets the one quad of an image.
    /// </summary>
    public class GlQuadList2d
    {
        private const int VerticesPerQuad = 6;

        private int m_textureId;
        private float[] m_vertices = new float[0];
        private float[] m_texCoords = new float[0];
        private int m_quadCount;
        private FloatBuffer m_vertexBuffer;
        private FloatBuffer m_texBuffer;
        private float[] m_color = new float[] { 1f, 1f, 1f, 1f };

        public GlQuadList2d(int textureId)
        {
            m_textureId = textureId;
        }

        public int TextureId
        {
            get { return m_textureId; }
        }

        public int QuadCount
        {
            get { return m_quadCount; }
        }

        public float[] Vertices
        {
            get { return m_vertices; }
        }

        public float[] TexCoords
        {
            get { return m_texCoords; }
        }

        /// <summary>
        /// The colour the quads are painted in (mono textures) or whose alpha they take (colour
        /// textures).
        /// </summary>
        public void SetColor(float[] color)
        {
            m_color = color;
        }

        public void ResizeBuffers(int quadCount)
        {
            if (m_vertices.Length != quadCount * VerticesPerQuad * 2)
            {
                m_vertices = new float[quadCount * VerticesPerQuad * 2];
                m_texCoords = new float[quadCount * VerticesPerQuad * 2];
            }
            m_quadCount = 0;
            m_vertexBuffer = null;
            m_texBuffer = null;
        }

        /// <summary>
        /// Appends a quad covering rect, showing the part uv of the texture (both with P00 at the
        /// top left).
        /// </summary>
        public void AddRect(Rect2 rect, Rect2 uv)
        {
            int offset = m_quadCount * VerticesPerQuad * 2;
            if (offset >= m_vertices.Length)
            {
                throw new System.InvalidOperationException("GlQuadList2d.AddRect: more quads than ResizeBuffers made room for");
            }
            PutQuad(m_vertices, offset, rect);
            PutQuad(m_texCoords, offset, uv);
            m_quadCount++;
        }

        /// <summary>
        /// Makes the one quad of an image cover destRect and rebuilds the buffers.
        /// </summary>
        public void UpdateBuffers(Rect2 destRect, Rect2 texRect)
        {
            if (m_vertices.Length < VerticesPerQuad * 2)
            {
                ResizeBuffers(1);
            }
            m_quadCount = 0;
            AddRect(destRect, texRect);
            UpdateBuffers();
        }

        public void UpdateBuffers()
        {
            m_vertexBuffer = GlUtil.createFloatBuffer(m_vertices);
            m_texBuffer = GlUtil.createFloatBuffer(m_texCoords);
        }

        public void Draw(Texture2dColorProgram program, float[] mvpMatrix)
        {
            if (m_quadCount == 0 || m_vertexBuffer == null || m_textureId < 0)
            {
                return;
            }
            program.draw(mvpMatrix, m_vertexBuffer, m_texBuffer, m_quadCount * VerticesPerQuad, m_textureId, m_color);
        }

        public void Destroy()
        {
            m_vertexBuffer = null;
            m_texBuffer = null;
            m_quadCount = 0;
        }

        private static void PutQuad(float[] target, int offset, Rect2 r)
        {
            float x0 = (float)r.P00.X, y0 = (float)r.P00.Y, x1 = (float)r.P11.X, y1 = (float)r.P11.Y;
            float[] quad = { x0, y0, x1, y0, x0, y1, x1, y0, x1, y1, x0, y1 };
            System.Array.Copy(quad, 0, target, offset, quad.Length);
        }
    }
}
