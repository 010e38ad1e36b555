// Stand-in for the Android host API (AndroidX.RecyclerView.Widget.DividerItemDecoration): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace AndroidX.RecyclerView.Widget;

public class DividerItemDecoration : RecyclerView.ItemDecoration
{
	public const int Horizontal = 0, Vertical = 1;
	public DividerItemDecoration(Context context, int orientation) { }
}
