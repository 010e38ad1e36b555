// Stand-in for the Android host API (Google.Android.Material.Navigation.NavigationView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace Google.Android.Material.Navigation;

/// <summary>A drawer's navigation menu with a header; the host picks an item with SelectItem.</summary>
public class NavigationView : FrameLayout
{
	readonly List<View> m_headers = new List<View>();
	public NavigationView(Context context) : base(context) { Menu = new global::Android.Views.Menu(context); }
	public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
	{
		Menu = new global::Android.Views.Menu(context);
		// app:headerLayout names the header the view inflates.
		int header = attrs?.GetAttributeResourceValue("http://schemas.android.com/apk/res-auto", "headerLayout", 0) ?? 0;
		if (header != 0) InflateHeaderView(header);
	}
	public IMenu Menu { get; }
	public int HeaderCount => m_headers.Count;
	public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;
	public View GetHeaderView(int index) => index < m_headers.Count ? m_headers[index] : null;
	public View InflateHeaderView(int res) { var v = LayoutInflater.From(Context).Inflate(res, this, false); AddHeaderView(v); return v; }
	/// <summary>Adds a header above the menu: it is one of the view's children, as in the drawer's list.</summary>
	public void AddHeaderView(View view) { m_headers.Add(view); AddView(view); }
	public void SetCheckedItem(int id) { }
	/// <summary>Picks a menu item: the selection handlers run.</summary>
	public bool SelectItem(int itemId)
	{
		var item = Menu.FindItem(itemId);
		if (item == null || NavigationItemSelected == null) return false;
		var e = new NavigationItemSelectedEventArgs(false, item);
		NavigationItemSelected(this, e);
		return e.Handled;
	}
	public class NavigationItemSelectedEventArgs : EventArgs
	{
		public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
		public bool Handled { get; set; }
		public IMenuItem MenuItem { get; }
	}
}
