// Stand-in for the Android host API (AndroidX.RecyclerView.Widget.GridLayoutManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace AndroidX.RecyclerView.Widget;

public class GridLayoutManager : LinearLayoutManager
{
	public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
	public int SpanCount { get; set; }
}
