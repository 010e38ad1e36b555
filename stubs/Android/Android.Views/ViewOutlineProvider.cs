// Stand-in for the Android host API (Android.Views.ViewOutlineProvider): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;

namespace Android.Views;

/// <summary>Gives a view's outline (for shadows and clipping); nothing is drawn.</summary>
public abstract class ViewOutlineProvider : Java.Lang.Object
{
	public abstract void GetOutline(View view, Outline outline);
}
