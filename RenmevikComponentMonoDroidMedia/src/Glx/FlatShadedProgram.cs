/*
 * Draws 2D vertices in a single uniform colour, with the primitive type chosen by the caller. draw
 * sets the matrix and colour, feeds two floats per vertex, draws and then resets program and
 * attribute state.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;
    using Java.Nio;

    /// <summary>
    /// Draws 2D vertices in one colour (solid lines and filled shapes).
    /// </summary>
    public class FlatShadedProgram : GlProgram
    {
        private const string VertexShader =
            "uniform mat4 uMVPMatrix;\n" +
            "attribute vec4 aPosition;\n" +
            "void main() {\n" +
            "    gl_Position = uMVPMatrix * aPosition;\n" +
            "}\n";

        private const string FragmentShader =
            "precision mediump float;\n" +
            "uniform vec4 uColor;\n" +
            "void main() {\n" +
            "    gl_FragColor = uColor;\n" +
            "}\n";

        private int m_uColorLoc;
        private int m_uMVPMatrixLoc;
        private int m_aPositionLoc;

        public FlatShadedProgram()
            : base(VertexShader, FragmentShader)
        {
            m_aPositionLoc = GetAttribLocation("aPosition");
            m_uMVPMatrixLoc = GetUniformLocation("uMVPMatrix");
            m_uColorLoc = GetUniformLocation("uColor");
        }

        /// <param name="mvpMatrix">4x4 column-major transform of the vertices</param>
        /// <param name="vertexBuffer">x, y per vertex</param>
        /// <param name="primitive">GLES20.GlTriangles, GlTriangleFan, ...</param>
        public void draw(float[] mvpMatrix, FloatBuffer vertexBuffer, int vertexCount, int primitive, float[] color)
        {
            GlUtil.checkGlError("draw start");

            GLES20.GlUseProgram(m_programHandle);
            GLES20.GlUniformMatrix4fv(m_uMVPMatrixLoc, 1, false, mvpMatrix, 0);
            // color is four floats: red, green, blue and alpha.
            GLES20.GlUniform4fv(m_uColorLoc, 1, color, 0);

            GLES20.GlEnableVertexAttribArray(m_aPositionLoc);
            // Only x and y are supplied, and GL fills the missing z and w of aPosition with 0 and
            // 1, so vertices lie in the z = 0 plane.
            GLES20.GlVertexAttribPointer(m_aPositionLoc, 2, GLES20.GlFloat, false, 2 * GlUtil.SizeOfFloat, vertexBuffer);
            GLES20.GlDrawArrays(primitive, 0, vertexCount);
            GlUtil.checkGlError("glDrawArrays");

            // Disabling the attribute and unbinding the program leave no state for the next
            // program's draw.
            GLES20.GlDisableVertexAttribArray(m_aPositionLoc);
            GLES20.GlUseProgram(0);
        }
    }
}
