/*
 * Base for GL programs. The constructor compiles and links the two shader sources into a program
 * handle and throws when that fails. Derived classes look up their attribute and uniform locations
 * through the helpers, and release deletes the program. Every call goes through GLES20, so it
 * needs a current GL context.
 */
namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;

    /// <summary>
    /// A linked GL program and the locations of what its draw calls set. Created and released on
    /// the GL thread.
    /// </summary>
    public abstract class GlProgram
    {
        protected int m_programHandle;

        protected GlProgram(string vertexShader, string fragmentShader)
        {
            m_programHandle = GlUtil.createProgram(vertexShader, fragmentShader);
            // A handle of 0 means no program was created; the message names the derived class,
            // e.g. "Unable to create program FlatShadedProgram".
            if (m_programHandle == 0)
            {
                throw new Java.Lang.RuntimeException("Unable to create program " + GetType().Name);
            }
        }

        public int ProgramHandle
        {
            get { return m_programHandle; }
        }

        public void release()
        {
            // Resetting the handle to 0 makes a second release do nothing.
            if (m_programHandle != 0)
            {
                GLES20.GlDeleteProgram(m_programHandle);
                m_programHandle = 0;
            }
        }

        protected int GetAttribLocation(string name)
        {
            int location = GLES20.GlGetAttribLocation(m_programHandle, name);
            // Each location goes through checkLocation, with its name, before it is returned.
            GlUtil.checkLocation(location, name);
            return location;
        }

        protected int GetUniformLocation(string name)
        {
            int location = GLES20.GlGetUniformLocation(m_programHandle, name);
            GlUtil.checkLocation(location, name);
            return location;
        }
    }
}
