// Stand-in for the Android host API (Android.Opengl.GLUtils): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;

namespace Android.Opengl;

public static class GLUtils
{
	public static void TexImage2D(int target, int level, Bitmap bitmap, int border) { }
	public static void TexImage2D(int target, int level, int internalformat, Bitmap bitmap, int type, int border) { }
	public static void TexSubImage2D(int target, int level, int xoffset, int yoffset, Bitmap bitmap) { }
}
