// Stand-in for the Android host API (Android.Opengl.EGL14): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>EGL 1.4 calls: the display, its one configuration, contexts and window surfaces are
/// handed out as plain handles and every call succeeds; nothing is drawn or shown.</summary>
public static class EGL14
{
	public const int EglDefaultDisplay = 0, EglSuccess = 0x3000, EglNone = 0x3038;
	public const int EglRedSize = 0x3024, EglGreenSize = 0x3023, EglBlueSize = 0x3022, EglAlphaSize = 0x3021;
	public const int EglWidth = 0x3057, EglHeight = 0x3056;
	public const int EglRenderableType = 0x3040, EglOpenglEs2Bit = 4, EglContextClientVersion = 0x3098;
	public static readonly EGLDisplay EglNoDisplay = new EGLDisplay();
	public static readonly EGLContext EglNoContext = new EGLContext();
	public static readonly EGLSurface EglNoSurface = new EGLSurface();
	static readonly EGLDisplay s_display = new EGLDisplay();
	static readonly EGLConfig s_config = new EGLConfig();

	public static EGLDisplay EglGetDisplay(int displayId) => displayId == EglDefaultDisplay ? s_display : EglNoDisplay;
	public static bool EglInitialize(EGLDisplay dpy, int[] major, int majorOffset, int[] minor, int minorOffset) { major[majorOffset] = 1; minor[minorOffset] = 4; return dpy == s_display; }
	public static bool EglChooseConfig(EGLDisplay dpy, int[] attribList, int attribListOffset, EGLConfig[] configs, int configsOffset, int configSize, int[] numConfig, int numConfigOffset)
	{
		numConfig[numConfigOffset] = configSize > 0 ? 1 : 0;
		if (configSize > 0)
			configs[configsOffset] = s_config;
		return true;
	}
	public static EGLContext EglCreateContext(EGLDisplay dpy, EGLConfig config, EGLContext shareContext, int[] attribList, int offset) => new EGLContext();
	public static EGLSurface EglCreateWindowSurface(EGLDisplay dpy, EGLConfig config, Java.Lang.Object win, int[] attribList, int offset) => new EGLSurface { Window = win };
	public static EGLSurface EglCreatePbufferSurface(EGLDisplay dpy, EGLConfig config, int[] attribList, int offset) => new EGLSurface();
	public static bool EglMakeCurrent(EGLDisplay dpy, EGLSurface draw, EGLSurface read, EGLContext ctx) => true;
	/// <summary>Posts the frame: on an encoder's input surface, it reaches the encoder at the surface's presentation time.</summary>
	public static bool EglSwapBuffers(EGLDisplay dpy, EGLSurface surface)
	{
		(surface?.Window as Android.Views.Surface)?.InputOf?.QueueSurfaceFrame(surface.PresentationTimeNs / 1000);
		return true;
	}
	public static bool EglDestroySurface(EGLDisplay dpy, EGLSurface surface) => true;
	public static bool EglDestroyContext(EGLDisplay dpy, EGLContext ctx) => true;
	public static bool EglReleaseThread() => true;
	public static bool EglTerminate(EGLDisplay dpy) => true;
	public static int EglGetError() => EglSuccess;
}
