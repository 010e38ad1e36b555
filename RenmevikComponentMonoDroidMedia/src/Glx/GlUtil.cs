namespace Renmevik.Component.MonoDroidMedia.Glx
{
    using Android.Opengl;
    using Java.Nio;

    /// <summary>
    /// GL helpers shared by the programs, shapes and textures of the GL renderer. Each call must
    /// run on the thread that owns the current EGL context.
    /// </summary>
    public static class GlUtil
    {
        public const int SizeOfFloat = 4;

        /// <summary>
        /// Creates a texture object bound to the target, with the given filters and edges clamped.
        /// </summary>
        public static int createTexture(int target, int minFilter, int magFilter)
        {
            int[] textures = new int[1];
            GLES20.GlGenTextures(1, textures, 0);
            checkGlError("glGenTextures");

            int textureId = textures[0];
            GLES20.GlBindTexture(target, textureId);
            checkGlError("glBindTexture " + textureId);

            GLES20.GlTexParameterf(target, GLES20.GlTextureMinFilter, minFilter);
            GLES20.GlTexParameterf(target, GLES20.GlTextureMagFilter, magFilter);
            GLES20.GlTexParameteri(target, GLES20.GlTextureWrapS, GLES20.GlClampToEdge);
            GLES20.GlTexParameteri(target, GLES20.GlTextureWrapT, GLES20.GlClampToEdge);
            checkGlError("glTexParameter");

            return textureId;
        }

        public static void deleteTexture(int textureId)
        {
            int[] textures = new int[] { textureId };
            GLES20.GlDeleteTextures(1, textures, 0);
        }

        /// <summary>
        /// Throws when the last GL call left an error, naming the operation.
        /// </summary>
        public static void checkGlError(string op)
        {
            int error = GLES20.GlGetError();
            if (error != GLES20.GlNoError)
            {
                throw new Java.Lang.RuntimeException(op + ": glError 0x" + error.ToString("x"));
            }
        }

        public static int GetMaxTextureSize()
        {
            int[] maxSize = new int[1];
            GLES20.GlGetIntegerv(GLES20.GlMaxTextureSize, maxSize, 0);
            return maxSize[0];
        }

        /// <summary>
        /// Compiles both shaders and links them; returns 0 when either step fails.
        /// </summary>
        public static int createProgram(string vertexSource, string fragmentSource)
        {
            int vertexShader = loadShader(GLES20.GlVertexShader, vertexSource);
            if (vertexShader == 0)
            {
                return 0;
            }
            int fragmentShader = loadShader(GLES20.GlFragmentShader, fragmentSource);
            if (fragmentShader == 0)
            {
                GLES20.GlDeleteShader(vertexShader);
                return 0;
            }

            int program = GLES20.GlCreateProgram();
            checkGlError("glCreateProgram");
            GLES20.GlAttachShader(program, vertexShader);
            GLES20.GlAttachShader(program, fragmentShader);
            GLES20.GlLinkProgram(program);

            int[] linkStatus = new int[1];
            GLES20.GlGetProgramiv(program, GLES20.GlLinkStatus, linkStatus, 0);
            // The shaders are no longer needed once linked (or once linking failed).
            GLES20.GlDeleteShader(vertexShader);
            GLES20.GlDeleteShader(fragmentShader);
            if (linkStatus[0] != 1)
            {
                Renmevik.Component.Media.Logger.LogError("Could not link program: " + GLES20.GlGetProgramInfoLog(program));
                GLES20.GlDeleteProgram(program);
                return 0;
            }
            return program;
        }

        public static int loadShader(int shaderType, string source)
        {
            int shader = GLES20.GlCreateShader(shaderType);
            checkGlError("glCreateShader type=" + shaderType);
            GLES20.GlShaderSource(shader, source);
            GLES20.GlCompileShader(shader);

            int[] compiled = new int[1];
            GLES20.GlGetShaderiv(shader, GLES20.GlCompileStatus, compiled, 0);
            if (compiled[0] == 0)
            {
                Renmevik.Component.Media.Logger.LogError("Could not compile shader " + shaderType + ": " + GLES20.GlGetShaderInfoLog(shader));
                GLES20.GlDeleteShader(shader);
                return 0;
            }
            return shader;
        }

        /// <summary>
        /// Throws when a program lacks an attribute or uniform its draw call sets.
        /// </summary>
        public static void checkLocation(int location, string label)
        {
            if (location < 0)
            {
                throw new Java.Lang.RuntimeException("Unable to locate '" + label + "' in program");
            }
        }

        /// <summary>
        /// A float buffer holding the values, positioned at their start.
        /// </summary>
        public static FloatBuffer createFloatBuffer(float[] coords)
        {
            FloatBuffer buffer = FloatBuffer.Allocate(coords.Length);
            buffer.Put(coords);
            buffer.Position(0);
            return buffer;
        }
    }
}
