// Stand-in for the Android host API (Google.Android.Material.FloatingActionButton.FloatingActionButton): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.FloatingActionButton;

public class FloatingActionButton : ImageButton
{
	public FloatingActionButton(Context context) : base(context) { }
	public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public void Show() => Visibility = ViewStates.Visible;
	public void Hide() => Visibility = ViewStates.Gone;
}
