// Stand-in for the Android host API (Android.Graphics.Drawables.ShapeDrawable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Graphics.Drawables;

public class ShapeDrawable : Drawable
{
	public ShapeDrawable() { }
	public ShapeDrawable(Shapes.Shape shape) { Shape = shape; }
	public Shapes.Shape Shape { get; set; }
	public Paint Paint { get; } = new Paint();
	int m_width = -1, m_height = -1;
	public override int IntrinsicWidth => m_width;
	public override int IntrinsicHeight => m_height;
	public void SetIntrinsicWidth(int width) => m_width = width;
	public void SetIntrinsicHeight(int height) => m_height = height;
}
