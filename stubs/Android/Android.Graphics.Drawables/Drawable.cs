// Stand-in for the Android host API (Android.Graphics.Drawables.Drawable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics.Drawables;

/// <summary>Something drawable: a resource id, a colour or a bitmap, with its bounds and tint.</summary>
public class Drawable : Java.Lang.Object
{
	public int ResourceId { get; set; }
	public Android.Graphics.Rect Bounds { get; } = new Android.Graphics.Rect();
	public int Alpha { get; set; } = 255;
	public virtual int IntrinsicWidth => -1;
	public virtual int IntrinsicHeight => -1;
	public Android.Graphics.ColorFilter ColorFilter { get; private set; }
	public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);
	public void SetColorFilter(Android.Graphics.ColorFilter colorFilter) => ColorFilter = colorFilter;
	public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) => ColorFilter = new Android.Graphics.PorterDuffColorFilter(color, mode);
	public void ClearColorFilter() => ColorFilter = null;
	public void SetTint(int tintColor) => ColorFilter = new Android.Graphics.PorterDuffColorFilter(new Android.Graphics.Color(tintColor), Android.Graphics.PorterDuff.Mode.SrcIn);
	public Drawable Mutate() => this;
	public virtual void Draw(Android.Graphics.Canvas canvas) { }
}
