namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Graphics;
    using Renmevik.Component.MonoDroidMedia.Classic;
    using Renmevik.Math;

    /// <summary>
    /// A decoder's output as a sprite of the current EGL context: the decoder renders into
    /// DecoderSurface, over an external texture whose new frames are told to the callback; Draw
    /// shows the latched frame on a rectangle of clip space. Made, drawn and released on the
    /// context's thread.
    /// </summary>
    public class ExternalTextureSprite
    {
        private Texture2dProgram m_program;
        private Drawable2d m_rect;
        private Sprite2d m_sprite;
        private int m_textureId;
        private SurfaceTexture m_surfaceTexture;
        private FrameAvailableObserver m_frameAvailableObserver;
        private Android.Views.Surface m_decoderSurface;
        private float[] m_texMatrix = new float[16];

        public ExternalTextureSprite(IFrameAvailableCallback frameAvailableCallback)
        {
            m_program = new Texture2dProgram(Texture2dProgram.ProgramType.TEXTURE_EXT);
            m_rect = new Drawable2d(Drawable2d.Prefab.RECT);
            m_sprite = new Sprite2d(m_rect);
            m_textureId = m_program.createTextureObject();
            m_sprite.setTexture(m_textureId);
            m_surfaceTexture = new SurfaceTexture(m_textureId);
            m_frameAvailableObserver = new FrameAvailableObserver(frameAvailableCallback, m_surfaceTexture);
            m_decoderSurface = new Android.Views.Surface(m_surfaceTexture);
        }

        public Android.Views.Surface DecoderSurface
        {
            get { return m_decoderSurface; }
        }

        /// <summary>
        /// Takes the decoder's newest frame into the texture.
        /// </summary>
        public void LatchFrame()
        {
            m_surfaceTexture.UpdateTexImage();
        }

        /// <summary>
        /// Draws the latched frame on clipRect (P00 its top left); invert turns it upside down.
        /// </summary>
        public void Draw(Rect2 clipRect, float[] mvpMatrix, bool invert)
        {
            m_rect.setRect(clipRect);
            m_surfaceTexture.GetTransformMatrix(m_texMatrix);
            if (invert)
            {
                m_texMatrix[5] = -m_texMatrix[5];
                m_texMatrix[13] = 1.0f - m_texMatrix[13];
            }
            m_sprite.draw(m_program, mvpMatrix, m_texMatrix);
        }

        public void Release()
        {
            if (m_decoderSurface != null)
            {
                m_decoderSurface.Release();
                m_decoderSurface = null;
            }
            if (m_surfaceTexture != null)
            {
                m_frameAvailableObserver.Destroy();
                m_frameAvailableObserver = null;
                m_surfaceTexture.Release();
                m_surfaceTexture = null;
            }
            if (m_program != null)
            {
                GlUtil.deleteTexture(m_textureId);
                m_program.release();
                m_program = null;
            }
        }
    }
}
