// Stand-in for the Android host API (Android.Widget.ProgressBar): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget;

public class ProgressBar : View
{
	public ProgressBar(Context context) : base(context) { }
	public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { Max = attrs.GetAttributeIntValue(AttributeSet.AndroidNamespace, "max", 100); Indeterminate = attrs.GetAttributeBooleanValue(AttributeSet.AndroidNamespace, "indeterminate", false); }
	public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public int Progress { get; set; }
	public int Max { get; set; } = 100;
	public bool Indeterminate { get; set; }
}
