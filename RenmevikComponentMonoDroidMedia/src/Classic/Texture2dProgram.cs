/*
 * Wraps a GL program that draws textured triangle strips, chosen at construction to sample either
 * a normal 2D texture or an external OES texture. The constructor picks the matching fragment
 * shader and texture target together and looks up attribute and uniform locations once.
 * createTextureObject makes textures of that target. draw binds one texture, sets both matrices
 * and the vertex and texture-coordinate buffers, draws, and then unbinds everything. Both types
 * share the vertex shader, which multiplies texture coordinates by uTexMatrix before sampling.
 */
namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Android.Opengl;
    using Java.Nio;
    using Renmevik.Component.MonoDroidMedia.Glx;

    /// <summary>
    /// Draws a textured sprite: a 2D texture, or an external (OES) texture that a SurfaceTexture
    /// fills with decoded video frames, its coordinates passed through the SurfaceTexture's
    /// transform.
    /// </summary>
    public class Texture2dProgram : GlProgram
    {
        public enum ProgramType
        {
            TEXTURE_2D,
            TEXTURE_EXT
        }

        private const string VertexShader =
            "uniform mat4 uMVPMatrix;\n" +
            "uniform mat4 uTexMatrix;\n" +
            "attribute vec4 aPosition;\n" +
            "attribute vec4 aTextureCoord;\n" +
            "varying vec2 vTextureCoord;\n" +
            "void main() {\n" +
            "    gl_Position = uMVPMatrix * aPosition;\n" +
            "    vTextureCoord = (uTexMatrix * aTextureCoord).xy;\n" +
            "}\n";

        private const string FragmentShader2d =
            "precision mediump float;\n" +
            "varying vec2 vTextureCoord;\n" +
            "uniform sampler2D sTexture;\n" +
            "void main() {\n" +
            "    gl_FragColor = texture2D(sTexture, vTextureCoord);\n" +
            "}\n";

        /// <summary>
        /// Differs from the 2D shader only in the extension line and the samplerExternalOES sampler
        /// type.
        /// </summary>
        private const string FragmentShaderExt =
            "#extension GL_OES_EGL_image_external : require\n" +
            "precision mediump float;\n" +
            "varying vec2 vTextureCoord;\n" +
            "uniform samplerExternalOES sTexture;\n" +
            "void main() {\n" +
            "    gl_FragColor = texture2D(sTexture, vTextureCoord);\n" +
            "}\n";

        private ProgramType m_programType;
        private int m_textureTarget;
        private int m_uMVPMatrixLoc;
        private int m_uTexMatrixLoc;
        private int m_aPositionLoc;
        private int m_aTextureCoordLoc;

        public Texture2dProgram(ProgramType programType)
            : base(VertexShader, programType == ProgramType.TEXTURE_EXT ? FragmentShaderExt : FragmentShader2d)
        {
            m_programType = programType;
            // The texture target follows the same choice as the fragment shader, so textures this
            // program creates and binds match its sampler type.
            m_textureTarget = programType == ProgramType.TEXTURE_EXT ? GLES11Ext.GlTextureExternalOes : GLES20.GlTexture2d;

            // Locations can be looked up here because the base constructor has already linked the
            // program.
            m_aPositionLoc = GetAttribLocation("aPosition");
            m_aTextureCoordLoc = GetAttribLocation("aTextureCoord");
            m_uMVPMatrixLoc = GetUniformLocation("uMVPMatrix");
            m_uTexMatrixLoc = GetUniformLocation("uTexMatrix");
        }

        public ProgramType Type
        {
            get { return m_programType; }
        }

        /// <summary>
        /// A texture of this program's target (linear filtering, edges clamped).
        /// </summary>
        public int createTextureObject()
        {
            return GlUtil.createTexture(m_textureTarget, GLES20.GlLinear, GLES20.GlLinear);
        }

        public void draw(float[] mvpMatrix, FloatBuffer vertexBuffer, int firstVertex, int vertexCount, int coordsPerVertex, int vertexStride,
            float[] texMatrix, FloatBuffer texBuffer, int textureId, int texStride)
        {
            GlUtil.checkGlError("draw start");

            GLES20.GlUseProgram(m_programHandle);
            // sTexture is never set, so it keeps its default value 0 and samples texture unit 0;
            // that is why the texture is bound on GlTexture0.
            GLES20.GlActiveTexture(GLES20.GlTexture0);
            GLES20.GlBindTexture(m_textureTarget, textureId);
            GLES20.GlUniformMatrix4fv(m_uMVPMatrixLoc, 1, false, mvpMatrix, 0);
            GLES20.GlUniformMatrix4fv(m_uTexMatrixLoc, 1, false, texMatrix, 0);

            GLES20.GlEnableVertexAttribArray(m_aPositionLoc);
            // vertexStride and texStride are in bytes, and texture coordinates are always two
            // floats per vertex.
            GLES20.GlVertexAttribPointer(m_aPositionLoc, coordsPerVertex, GLES20.GlFloat, false, vertexStride, vertexBuffer);
            GLES20.GlEnableVertexAttribArray(m_aTextureCoordLoc);
            GLES20.GlVertexAttribPointer(m_aTextureCoordLoc, 2, GLES20.GlFloat, false, texStride, texBuffer);
            // As a triangle strip, firstVertex 0 with vertexCount 4 draws a quad as two triangles.
            GLES20.GlDrawArrays(GLES20.GlTriangleStrip, firstVertex, vertexCount);
            GlUtil.checkGlError("glDrawArrays");

            // Attributes, texture binding and program are reset so that later GL calls do not
            // inherit this program's state.
            GLES20.GlDisableVertexAttribArray(m_aPositionLoc);
            GLES20.GlDisableVertexAttribArray(m_aTextureCoordLoc);
            GLES20.GlBindTexture(m_textureTarget, 0);
            GLES20.GlUseProgram(0);
        }
    }
}
