// Stand-in for the Android host API (Android.Opengl.EGLExt): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>EGL extensions: OpenGL ES 3 configurations and frame presentation times (accepted).</summary>
public static class EGLExt
{
	public const int EglOpenglEs3BitKhr = 0x40;
	public static bool EglPresentationTimeANDROID(EGLDisplay dpy, EGLSurface sur, long time) { sur.PresentationTimeNs = time; return true; }
}
