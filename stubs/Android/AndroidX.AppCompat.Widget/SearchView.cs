// Stand-in for the Android host API (AndroidX.AppCompat.Widget.SearchView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace AndroidX.AppCompat.Widget;

/// <summary>
/// A search field with its query and events: its text field (id search_src_text) takes what is
/// typed and tells the query listeners; its close button (id search_close_btn, shown while there is
/// text) clears the text, or with none tells Close; as a menu item's action view, expanding it
/// focuses the field, collapsing it clears the query.
/// </summary>
public class SearchView : LinearLayout, ICollapsibleActionView
{
	readonly EditText m_field;
	readonly ImageView m_close;
	public SearchView(Context context) : base(context) { m_field = AddField(); m_close = AddCloseButton(); }
	public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { m_field = AddField(); m_close = AddCloseButton(); }
	EditText AddField()
	{
		var field = new EditText(Context) { Id = ResourceIdManager.GetOrAddId("id", "search_src_text") };
		field.TextChanged += (s, e) =>
		{
			m_close.Visibility = string.IsNullOrEmpty(field.Text) ? ViewStates.Gone : ViewStates.Visible;
			QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, field.Text));
		};
		AddView(field);
		return field;
	}
	/// <summary>As AppCompat's close button: it clears the text (the field keeps the focus), or with none tells Close.</summary>
	ImageView AddCloseButton()
	{
		var close = new ImageView(Context) { Id = ResourceIdManager.GetOrAddId("id", "search_close_btn"), Visibility = ViewStates.Gone };
		close.Click += (s, e) =>
		{
			if (string.IsNullOrEmpty(m_field.Text)) { if (!PerformClose()) m_field.ClearFocus(); }
			else { m_field.Text = ""; m_field.RequestFocus(); }
		};
		AddView(close);
		return close;
	}
	public string Query => m_field.Text;
	public string QueryHint { get => m_field.Hint; set => m_field.Hint = value; }
	public bool Iconified { get; set; } = true;
	public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
	public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
	public event EventHandler<CloseEventArgs> Close;
	public void SetQuery(string query, bool submit)
	{
		m_field.Text = query;
		if (submit) QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, Query));
	}
	public void SetSearchableInfo(Android.App.SearchableInfo searchable) { }
	public void SetIconifiedByDefault(bool iconified) => Iconified = iconified;
	public bool PerformClose() { var e = new CloseEventArgs(false); Close?.Invoke(this, e); return e.Handled; }
	/// <summary>As the action view of an expanded menu item: opened, its field focused.</summary>
	public void OnActionViewExpanded() { Iconified = false; m_field.RequestFocus(); }
	/// <summary>As the action view of a collapsed menu item: its query cleared (told as a change), the field unfocused.</summary>
	public void OnActionViewCollapsed() { SetQuery("", false); m_field.ClearFocus(); Iconified = true; }
	public class QueryTextChangeEventArgs : EventArgs { public QueryTextChangeEventArgs(bool handled, string newText) { Handled = handled; NewText = newText; } public bool Handled { get; set; } public string NewText { get; } }
	public class QueryTextSubmitEventArgs : EventArgs { public QueryTextSubmitEventArgs(bool handled, string query) { Handled = handled; Query = query; } public bool Handled { get; set; } public string Query { get; } }
	public class CloseEventArgs : EventArgs { public CloseEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
}
