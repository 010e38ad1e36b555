// Stand-in for the Android host API (Android.Widget.SearchView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using System;

namespace Android.Widget;

/// <summary>The platform search field (the app's handlers name its event args).</summary>
public class SearchView : LinearLayout
{
	public SearchView(Context context) : base(context) { }
	public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public class QueryTextChangeEventArgs : EventArgs { public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; } public bool Handled { get; set; } public string NewText { get; } }
	public class QueryTextSubmitEventArgs : EventArgs { public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; } public bool Handled { get; set; } public string Query { get; } }
}
