// Stand-in for the Android host API (Android.Opengl.EGLContext): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>An EGL context handle: an object that stands for it; nothing is made on a device.</summary>
public sealed class EGLContext : Java.Lang.Object
{
}
