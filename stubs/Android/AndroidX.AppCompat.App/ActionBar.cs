// Stand-in for the Android host API (AndroidX.AppCompat.App.ActionBar): a plain replacement holding only what the app calls; it does no device work.

namespace AndroidX.AppCompat.App;

/// <summary>The action bar: title and home button state, shown on its toolbar if any.</summary>
public class ActionBar : Java.Lang.Object
{
	readonly AndroidX.AppCompat.Widget.Toolbar m_toolbar;
	string m_title;
	Android.Views.MenuItem m_expandedItem;
	internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { m_toolbar = toolbar; }
	public string Title { get => m_toolbar?.Title ?? m_title; set { m_title = value; if (m_toolbar != null) m_toolbar.Title = value; } }
	public string Subtitle { get; set; }
	public bool IsShowing { get; private set; } = true;
	public bool DisplayHomeAsUpEnabled { get; private set; }
	public bool HomeButtonEnabled { get; private set; }
	public Android.Views.View CustomView { get; set; }
	public int Height => m_toolbar?.Height ?? 0;
	public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
	public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;
	public void SetDisplayShowTitleEnabled(bool showTitle) { }
	public void SetDisplayShowCustomEnabled(bool showCustom) { }
	public void SetHomeAsUpIndicator(int resId) { }
	public void Show() => IsShowing = true;
	public void Hide() => IsShowing = false;
	/// <summary>An expanded menu item's action view, shown on the toolbar.</summary>
	internal void ShowActionView(Android.Views.MenuItem item) { m_expandedItem = item; if (m_toolbar != null && item.ActionView.Parent == null) m_toolbar.AddView(item.ActionView); }
	/// <summary>A collapsed menu item's action view, taken off the toolbar.</summary>
	internal void HideActionView(Android.Views.MenuItem item) { if (m_expandedItem == item) m_expandedItem = null; if (m_toolbar != null && item.ActionView.Parent == m_toolbar) m_toolbar.RemoveView(item.ActionView); }
	/// <summary>Collapses the expanded menu item's action view; false when none is expanded.</summary>
	public bool CollapseActionView() => m_expandedItem?.CollapseActionView() ?? false;
}
