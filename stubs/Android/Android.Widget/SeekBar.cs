// Stand-in for the Android host API (Android.Widget.SeekBar): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class SeekBar : ProgressBar
{
	public SeekBar(Context context) : base(context) { }
	public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
}
