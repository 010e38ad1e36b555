/*
 * Draws lines from 2D vertices, each paired with a distance measured from the start of its line.
 * GL interpolates that distance across each primitive, and the fragment shader compares it with
 * the dash period to choose a colour per fragment. draw sets the matrix, both colours and the
 * period, feeds the two buffers, draws with the caller's primitive type and then resets program
 * and attribute state.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;
    using Java.Nio;

    /// <summary>
    /// Draws lines whose colour alternates along their length: each vertex carries its distance
    /// from the line's start, and the fragment takes the first colour on the first half of each
    /// dash period and the second colour (transparent when its alpha is negative) on the other.
    /// </summary>
    public class DashedLineProgram : GlProgram
    {
        private const string VertexShader =
            "uniform mat4 uMVPMatrix;\n" +
            "attribute vec4 aPosition;\n" +
            "attribute float aDistance;\n" +
            "varying float vDistance;\n" +
            "void main() {\n" +
            "    gl_Position = uMVPMatrix * aPosition;\n" +
            "    vDistance = aDistance;\n" +
            "}\n";

        /// <summary>
        /// With uDashPeriod 10, a fragment at distance 23 has mod 3, under 5, so it gets uColor1.
        /// At distance 27, mod 7 gives uColor2, or the fragment is discarded if uColor2.a is below
        /// 0, which leaves gaps.
        /// </summary>
        private const string FragmentShader =
            "precision mediump float;\n" +
            "uniform vec4 uColor1;\n" +
            "uniform vec4 uColor2;\n" +
            "uniform float uDashPeriod;\n" +
            "varying float vDistance;\n" +
            "void main() {\n" +
            "    if (mod(vDistance, uDashPeriod) < 0.5 * uDashPeriod) {\n" +
            "        gl_FragColor = uColor1;\n" +
            "    } else if (uColor2.a < 0.0) {\n" +
            "        discard;\n" +
            "    } else {\n" +
            "        gl_FragColor = uColor2;\n" +
            "    }\n" +
            "}\n";

        private int m_uMVPMatrixLoc;
        private int m_uColor1Loc;
        private int m_uColor2Loc;
        private int m_uDashPeriodLoc;
        private int m_aPositionLoc;
        private int m_aDistanceLoc;

        public DashedLineProgram()
            : base(VertexShader, FragmentShader)
        {
            m_aPositionLoc = GetAttribLocation("aPosition");
            m_aDistanceLoc = GetAttribLocation("aDistance");
            m_uMVPMatrixLoc = GetUniformLocation("uMVPMatrix");
            m_uColor1Loc = GetUniformLocation("uColor1");
            m_uColor2Loc = GetUniformLocation("uColor2");
            m_uDashPeriodLoc = GetUniformLocation("uDashPeriod");
        }

        public void draw(float[] mvpMatrix, FloatBuffer vertexBuffer, FloatBuffer distanceBuffer, int vertexCount, int primitive,
            float[] color1, float[] color2, float dashPeriod)
        {
            GlUtil.checkGlError("draw start");

            GLES20.GlUseProgram(m_programHandle);
            GLES20.GlUniformMatrix4fv(m_uMVPMatrixLoc, 1, false, mvpMatrix, 0);
            GLES20.GlUniform4fv(m_uColor1Loc, 1, color1, 0);
            GLES20.GlUniform4fv(m_uColor2Loc, 1, color2, 0);
            // dashPeriod is in the same units as the distances in distanceBuffer.
            GLES20.GlUniform1f(m_uDashPeriodLoc, dashPeriod);

            GLES20.GlEnableVertexAttribArray(m_aPositionLoc);
            // Positions are two floats per vertex and distances one; both buffers must hold
            // vertexCount entries in the same order.
            GLES20.GlVertexAttribPointer(m_aPositionLoc, 2, GLES20.GlFloat, false, 2 * GlUtil.SizeOfFloat, vertexBuffer);
            GLES20.GlEnableVertexAttribArray(m_aDistanceLoc);
            GLES20.GlVertexAttribPointer(m_aDistanceLoc, 1, GLES20.GlFloat, false, GlUtil.SizeOfFloat, distanceBuffer);
            GLES20.GlDrawArrays(primitive, 0, vertexCount);
            GlUtil.checkGlError("glDrawArrays");

            // Both attributes and the program are reset so the next draw starts from a clean
            // state.
            GLES20.GlDisableVertexAttribArray(m_aPositionLoc);
            GLES20.GlDisableVertexAttribArray(m_aDistanceLoc);
            GLES20.GlUseProgram(0);
        }
    }
}
