// Stand-in for the Android host API (Android.Widget.ImageButton): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class ImageButton : ImageView
{
	public ImageButton(Context context) : base(context) { Clickable = true; }
	public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
}
