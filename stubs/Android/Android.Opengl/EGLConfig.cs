// Stand-in for the Android host API (Android.Opengl.EGLConfig): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>An EGL config handle: an object that stands for it; nothing is made on a device.</summary>
public sealed class EGLConfig : Java.Lang.Object
{
}
