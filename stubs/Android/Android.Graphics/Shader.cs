// Stand-in for the Android host API (Android.Graphics.Shader): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class Shader : Java.Lang.Object
{
	public enum TileMode { Clamp = 0, Repeat = 1, Mirror = 2 }
}
