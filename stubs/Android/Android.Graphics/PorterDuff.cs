// Stand-in for the Android host API (Android.Graphics.PorterDuff): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics;

public class PorterDuff : Java.Lang.Object
{
	public enum Mode { Clear = 0, Src = 1, Dst = 2, SrcOver = 3, DstOver = 4, SrcIn = 5, DstIn = 6, SrcOut = 7, DstOut = 8, SrcAtop = 9, DstAtop = 10, Xor = 11, Multiply = 13, Screen = 14 }
}
