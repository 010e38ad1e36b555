namespace Renmevik.Component.MonoDroidMedia.Classic
{
    /// <summary>
    /// A textured Drawable2d: draws its drawable with its texture through a Texture2dProgram.
    /// </summary>
    public class Sprite2d
    {
        private Drawable2d m_drawable;
        private int m_textureId = -1;

        public Sprite2d(Drawable2d drawable)
        {
            m_drawable = drawable;
        }

        public void setTexture(int textureId)
        {
            m_textureId = textureId;
        }

        public int getTexture()
        {
            return m_textureId;
        }

        /// <param name="projectionMatrix">4x4 column-major transform of the drawable's vertices</param>
        /// <param name="texMatrix">the texture coordinates' transform (a SurfaceTexture's)</param>
        public void draw(Texture2dProgram program, float[] projectionMatrix, float[] texMatrix)
        {
            program.draw(projectionMatrix, m_drawable.getVertexArray(), 0, m_drawable.getVertexCount(),
                m_drawable.getCoordsPerVertex(), m_drawable.getVertexStride(),
                texMatrix, m_drawable.getTexCoordArray(), m_textureId, m_drawable.getTexCoordStride());
        }
    }
}
