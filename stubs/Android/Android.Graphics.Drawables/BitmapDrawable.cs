// Stand-in for the Android host API (Android.Graphics.Drawables.BitmapDrawable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics.Drawables;

public class BitmapDrawable : Drawable
{
	public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
	public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
	public Bitmap Bitmap { get; }
	public override int IntrinsicWidth => Bitmap?.Width ?? -1;
	public override int IntrinsicHeight => Bitmap?.Height ?? -1;
}
