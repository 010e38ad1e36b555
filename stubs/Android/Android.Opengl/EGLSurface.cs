// Stand-in for the Android host API (Android.Opengl.EGLSurface): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>An EGL surface handle: an object that stands for it; nothing is made on a device.</summary>
public sealed class EGLSurface : Java.Lang.Object
{
	/// <summary>The window (a Surface) a window surface was made on.</summary>
	internal Java.Lang.Object Window { get; set; }
	/// <summary>The presentation time (ns) given to the next frame swapped.</summary>
	internal long PresentationTimeNs { get; set; }
}
