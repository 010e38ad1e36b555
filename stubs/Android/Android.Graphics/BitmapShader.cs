// Stand-in for the Android host API (Android.Graphics.BitmapShader): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class BitmapShader : Shader
{
	public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; }
	public Bitmap Bitmap { get; }
}
