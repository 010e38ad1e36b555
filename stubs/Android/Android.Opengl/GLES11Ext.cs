// Stand-in for the Android host API (Android.Opengl.GLES11Ext): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Opengl;

/// <summary>The OES external texture target (textures a SurfaceTexture fills).</summary>
public static class GLES11Ext
{
	public const int GlTextureExternalOes = 36197;
}
