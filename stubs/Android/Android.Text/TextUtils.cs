// Stand-in for the Android host API (Android.Text.TextUtils): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text;

public static class TextUtils
{
	public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
	public enum TruncateAt { Start = 0, Middle = 1, End = 2, Marquee = 3 }
}
