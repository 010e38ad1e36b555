// Stand-in for the Android host API (Android.Opengl.GLES20): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>OpenGL ES 2.0 calls: state is accepted, nothing is drawn; texture names are counted out.</summary>
public static class GLES20
{
	/// <summary>
	/// One counter serves textures, shaders and programs, so a name is never given twice, even
	/// after deletion, unlike a GL context, which can hand a freed name out again.
	/// </summary>
	static int s_nextName;
	public const int GlTexture2d = 3553, GlColorBufferBit = 16384, GlDepthBufferBit = 256, GlBlend = 3042, GlDepthTest = 2929, GlScissorTest = 3089;
	public const int GlSrcAlpha = 770, GlOneMinusSrcAlpha = 771, GlOne = 1, GlZero = 0, GlUnsignedByte = 5121, GlFloat = 5126, GlAlpha = 6406, GlRgba = 6408, GlRgb = 6407;
	public const int GlLinear = 9729, GlNearest = 9728, GlLinearMipmapNearest = 9985, GlTextureMinFilter = 10241, GlTextureMagFilter = 10240, GlTextureWrapS = 10242, GlTextureWrapT = 10243, GlClampToEdge = 33071;
	public const int GlSamples = 32937, GlSampleBuffers = 32936, GlNoError = 0, GlTriangles = 4, GlTriangleStrip = 5, GlTriangleFan = 6, GlLines = 1, GlLineStrip = 3, GlLineLoop = 2, GlTexture0 = 33984;
	public const int GlFramebuffer = 36160, GlColorAttachment0 = 36064, GlFramebufferComplete = 36053, GlVertexShader = 35633, GlFragmentShader = 35632, GlCompileStatus = 35713, GlLinkStatus = 35714;
	public static void GlBindTexture(int target, int texture) { }
	public static void GlBlendFunc(int sfactor, int dfactor) { }
	public static void GlClear(int mask) { }
	public static void GlClearColor(float red, float green, float blue, float alpha) { }
	public static void GlDisable(int cap) { }
	public static void GlEnable(int cap) { }
	public static void GlGenerateMipmap(int target) { }
	/// <summary>Reports 4096 as the largest texture side, 0 for anything else.</summary>
	public static void GlGetIntegerv(int pname, int[] @params, int offset) => @params[offset] = pname == GlMaxTextureSize ? 4096 : 0;
	public static void GlScissor(int x, int y, int width, int height) { }
	public static void GlViewport(int x, int y, int width, int height) { }
	public static void GlGenTextures(int n, int[] textures, int offset) { for (int i = 0; i < n; i++) textures[offset + i] = System.Threading.Interlocked.Increment(ref s_nextName); }
	public static void GlDeleteTextures(int n, int[] textures, int offset) { }
	public static void GlTexParameteri(int target, int pname, int param) { }
	public static void GlTexParameterf(int target, int pname, float param) { }
	/// <summary>
	/// Always reports no error, unlike GL, which records a failed call's error here.
	/// </summary>
	public static int GlGetError() => GlNoError;
	public const int GlMaxTextureSize = 3379, GlActiveUniforms = 35718;
	public static int GlCreateShader(int type) => System.Threading.Interlocked.Increment(ref s_nextName);
	public static void GlShaderSource(int shader, string source) { }
	public static void GlCompileShader(int shader) { }
	/// <summary>
	/// Every compile reports success and any other query gives 0 (an info log length, for one),
	/// unlike GL, which reports the real status.
	/// </summary>
	public static void GlGetShaderiv(int shader, int pname, int[] @params, int offset) => @params[offset] = pname == GlCompileStatus ? 1 : 0;
	public static string GlGetShaderInfoLog(int shader) => "";
	public static void GlDeleteShader(int shader) { }
	public static int GlCreateProgram() => System.Threading.Interlocked.Increment(ref s_nextName);
	public static void GlAttachShader(int program, int shader) { }
	public static void GlLinkProgram(int program) { }
	/// <summary>
	/// Every link reports success and any other query, such as GlActiveUniforms, gives 0.
	/// </summary>
	public static void GlGetProgramiv(int program, int pname, int[] @params, int offset) => @params[offset] = pname == GlLinkStatus ? 1 : 0;
	public static string GlGetProgramInfoLog(int program) => "";
	public static void GlDeleteProgram(int program) { }
	public static void GlUseProgram(int program) { }
	/// <summary>Attribute and uniform locations: one number per name.</summary>
	public static int GlGetAttribLocation(int program, string name) => (name.GetHashCode() & 0x7fff) + 1;
	/// <summary>
	/// Any name, even one the program lacks, gets a location from 1 to 32768, and two names can
	/// share one; GL gives -1 for an unknown name, and .NET string hashes change from run to run.
	/// </summary>
	public static int GlGetUniformLocation(int program, string name) => (name.GetHashCode() & 0x7fff) + 1;
	public static void GlUniformMatrix4fv(int location, int count, bool transpose, float[] value, int offset) { }
	public static void GlUniform4fv(int location, int count, float[] v, int offset) { }
	public static void GlUniform1f(int location, float x) { }
	public static void GlUniform1i(int location, int x) { }
	public static void GlEnableVertexAttribArray(int index) { }
	public static void GlDisableVertexAttribArray(int index) { }
	public static void GlVertexAttribPointer(int indx, int size, int type, bool normalized, int stride, Java.Nio.Buffer ptr) { }
	public static void GlDrawArrays(int mode, int first, int count) { }
	public static void GlActiveTexture(int texture) { }
	/// <summary>Nothing is drawn on the host, so the pixels read are left as they were.</summary>
	public static void GlReadPixels(int x, int y, int width, int height, int format, int type, Java.Nio.Buffer pixels) { }
}
