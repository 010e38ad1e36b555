// Stand-in for the Android host API (Android.Widget.EditText): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;

namespace Android.Widget;

public class EditText : TextView
{
	public EditText(Context context) : base(context) { Focusable = true; }
	public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
	public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public void SelectAll() { }
	public bool SelectAllOnFocus { get; private set; }
	public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;
}
