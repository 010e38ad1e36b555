// Stand-in for the Android host API (AndroidX.Core.View.GravityCompat): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.Core.View;

public static class GravityCompat
{
	public const int Start = 8388611;
	public const int End = 8388613;
}
