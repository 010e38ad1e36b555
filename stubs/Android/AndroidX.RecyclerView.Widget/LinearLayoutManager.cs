// Stand-in for the Android host API (AndroidX.RecyclerView.Widget.LinearLayoutManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;

namespace AndroidX.RecyclerView.Widget;

public class LinearLayoutManager : RecyclerView.LayoutManager
{
	public const int Horizontal = 0, Vertical = 1;
	public LinearLayoutManager(Context context) { }
	public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
	public int Orientation { get; set; } = Vertical;
	public bool ReverseLayout { get; set; }
	public override bool CanScrollVertically() => Orientation == Vertical;
	public override bool CanScrollHorizontally() => Orientation == Horizontal;
	public int FindFirstVisibleItemPosition() => 0;
}
