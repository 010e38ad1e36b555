// Stand-in for the Android host API (Android.Widget.ImageView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace Android.Widget;

/// <summary>A view showing an image: the image given is kept.</summary>
public class ImageView : View
{
	public ImageView(Context context) : base(context) { }
	public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { ImageResource = attrs.GetAttributeResourceValue(AttributeSet.AndroidNamespace, "src", 0); }
	public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public ImageView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public int ImageResource { get; private set; }
	public Bitmap ImageBitmap { get; private set; }
	public Drawable Drawable { get; private set; }
	public ColorFilter ColorFilter { get; private set; }
	public ImageView.ScaleType Scale { get; private set; }
	public void SetImageResource(int resId) { ImageResource = resId; Drawable = Resources.GetDrawable(resId); }
	public void SetImageBitmap(Bitmap bm) { ImageBitmap = bm; Drawable = bm == null ? null : new BitmapDrawable(bm); }
	public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
	public Android.Net.Uri ImageUri { get; private set; }
	/// <summary>
	/// Only a URI path that names an existing file gives an image here, unlike Android, which opens
	/// content and resource URIs through the content resolver.
	/// </summary>
	public void SetImageURI(Android.Net.Uri uri) { ImageUri = uri; var path = uri?.Path; SetImageBitmap(path != null && System.IO.File.Exists(path) ? BitmapFactory.DecodeFile(path) : null); }
	public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
	public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop);
	public void ClearColorFilter() => ColorFilter = null;
	public void SetScaleType(ImageView.ScaleType scaleType) => Scale = scaleType;
	public sealed class ScaleType : Java.Lang.Object
	{
		ScaleType(string name) { Name = name; }
		public string Name { get; }
		public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
		public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
		public static ScaleType Center { get; } = new ScaleType("CENTER");
		public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
		public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");
	}
}
