// Stand-in for the Android host API (Android.Views.Display): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;
using Android.Util;

namespace Android.Views;

public class Display : Java.Lang.Object
{
	public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
	public float RefreshRate => 60f;
	public void GetMetrics(DisplayMetrics outMetrics) { var m = Android.Content.Res.Resources.System.DisplayMetrics; outMetrics.WidthPixels = m.WidthPixels; outMetrics.HeightPixels = m.HeightPixels; outMetrics.Density = m.Density; }
	public void GetSize(Point outSize) { var m = Android.Content.Res.Resources.System.DisplayMetrics; outSize.X = m.WidthPixels; outSize.Y = m.HeightPixels; }
}
