/*
 * Wraps a GL ES 2.0 shader program that draws textured triangles in one of two fragment modes,
 * chosen at construction. Both modes share the vertex shader; the isMono flag only picks which
 * fragment shader goes to the base. The constructor looks up the attribute and uniform locations
 * once. draw then binds the program, texture unit 0 and the uniforms, points the attributes at the
 * caller's buffers, and draws. Afterwards it unbinds everything, so the next program starts from
 * unbound state. Both the constructor and draw call GLES20, so they need a current GL context on
 * the calling thread.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;
    using Java.Nio;

    /// <summary>
    /// Draws textured quads. The mono program reads an alpha-only texture (glyphs of the font
    /// atlas) and paints it in the given colour; the colour program shows an RGBA texture
    /// (images, colour glyphs) with the colour's alpha applied.
    /// </summary>
    public class Texture2dColorProgram : GlProgram
    {
        private const string VertexShader =
            "uniform mat4 uMVPMatrix;\n" +
            "attribute vec4 aPosition;\n" +
            "attribute vec2 aTextureCoord;\n" +
            "varying vec2 vTextureCoord;\n" +
            "void main() {\n" +
            "    gl_Position = uMVPMatrix * aPosition;\n" +
            "    vTextureCoord = aTextureCoord;\n" +
            "}\n";

        /// <summary>
        /// Colour comes only from uColor, and the texel's alpha scales uColor.a. For example,
        /// uColor (1, 0, 0, 0.5) over texel alpha 0.8 gives (1, 0, 0, 0.4).
        /// </summary>
        private const string FragmentShaderMono =
            "precision mediump float;\n" +
            "varying vec2 vTextureCoord;\n" +
            "uniform sampler2D sTexture;\n" +
            "uniform vec4 uColor;\n" +
            "void main() {\n" +
            "    gl_FragColor = vec4(uColor.rgb, uColor.a * texture2D(sTexture, vTextureCoord).a);\n" +
            "}\n";

        /// <summary>
        /// The texel's colour is kept as it is, and uColor contributes only its alpha. For example,
        /// texel alpha 0.6 with uColor.a 0.5 gives alpha 0.3.
        /// </summary>
        private const string FragmentShaderColor =
            "precision mediump float;\n" +
            "varying vec2 vTextureCoord;\n" +
            "uniform sampler2D sTexture;\n" +
            "uniform vec4 uColor;\n" +
            "void main() {\n" +
            "    vec4 c = texture2D(sTexture, vTextureCoord);\n" +
            "    gl_FragColor = vec4(c.rgb, c.a * uColor.a);\n" +
            "}\n";

        private bool m_isMono;
        private int m_uMVPMatrixLoc;
        private int m_uColorLoc;
        private int m_sTextureLoc;
        private int m_aPositionLoc;
        private int m_aTextureCoordLoc;

        public Texture2dColorProgram(bool isMono)
            : base(VertexShader, isMono ? FragmentShaderMono : FragmentShaderColor)
        {
            m_isMono = isMono;
            // Locations are looked up once here, so draw does no name lookups.
            m_aPositionLoc = GetAttribLocation("aPosition");
            m_aTextureCoordLoc = GetAttribLocation("aTextureCoord");
            m_uMVPMatrixLoc = GetUniformLocation("uMVPMatrix");
            m_uColorLoc = GetUniformLocation("uColor");
            m_sTextureLoc = GetUniformLocation("sTexture");
        }

        public bool IsMono
        {
            get { return m_isMono; }
        }

        /// <param name="vertexBuffer">x, y per vertex, two triangles per quad</param>
        /// <param name="texBuffer">u, v per vertex</param>
        public void draw(float[] mvpMatrix, FloatBuffer vertexBuffer, FloatBuffer texBuffer, int vertexCount, int textureId, float[] color)
        {
            GlUtil.checkGlError("draw start");

            GLES20.GlUseProgram(m_programHandle);
            GLES20.GlActiveTexture(GLES20.GlTexture0);
            GLES20.GlBindTexture(GLES20.GlTexture2d, textureId);
            // The sampler reads unit 0, matching the GlTexture0 activated two lines up.
            GLES20.GlUniform1i(m_sTextureLoc, 0);
            GLES20.GlUniformMatrix4fv(m_uMVPMatrixLoc, 1, false, mvpMatrix, 0);
            GLES20.GlUniform4fv(m_uColorLoc, 1, color, 0);

            GLES20.GlEnableVertexAttribArray(m_aPositionLoc);
            // Two floats per vertex, tightly packed. Each quad is two triangles, so vertexCount is
            // six per quad.
            GLES20.GlVertexAttribPointer(m_aPositionLoc, 2, GLES20.GlFloat, false, 2 * GlUtil.SizeOfFloat, vertexBuffer);
            GLES20.GlEnableVertexAttribArray(m_aTextureCoordLoc);
            // The texture coordinates are also two floats per vertex, and texBuffer must hold at
            // least vertexCount pairs.
            GLES20.GlVertexAttribPointer(m_aTextureCoordLoc, 2, GLES20.GlFloat, false, 2 * GlUtil.SizeOfFloat, texBuffer);
            GLES20.GlDrawArrays(GLES20.GlTriangles, 0, vertexCount);
            GlUtil.checkGlError("glDrawArrays");

            // Disabling the arrays and unbinding the texture and program leaves no GL state
            // pointing at the caller's buffers after draw returns.
            GLES20.GlDisableVertexAttribArray(m_aPositionLoc);
            GLES20.GlDisableVertexAttribArray(m_aTextureCoordLoc);
            GLES20.GlBindTexture(GLES20.GlTexture2d, 0);
            GLES20.GlUseProgram(0);
        }
    }
}
