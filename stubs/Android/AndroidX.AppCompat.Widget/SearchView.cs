// Stand-in for the Android host API (AndroidX.AppCompat.Widget.SearchView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Widget;
using System;

namespace AndroidX.AppCompat.Widget;

/// <summary>A search field with its query and events.</summary>
public class SearchView : LinearLayout
{
	string m_query = "";
	public SearchView(Context context) : base(context) { }
	public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public string Query => m_query;
	public string QueryHint { get; set; }
	public bool Iconified { get; set; } = true;
	public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
	public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
	public event EventHandler<CloseEventArgs> Close;
	public void SetQuery(string query, bool submit)
	{
		m_query = query ?? "";
		QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, m_query));
		if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, m_query));
	}
	public void SetSearchableInfo(Android.App.SearchableInfo searchable) { }
	public void SetIconifiedByDefault(bool iconified) => Iconified = iconified;
	public bool PerformClose() { var e = new CloseEventArgs(false); Close?.Invoke(this, e); return e.Handled; }
	public class QueryTextChangeEventArgs : EventArgs { public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; } public bool Handled { get; set; } public string NewText { get; } }
	public class QueryTextSubmitEventArgs : EventArgs { public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; } public bool Handled { get; set; } public string Query { get; } }
	public class CloseEventArgs : EventArgs { public CloseEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
}
