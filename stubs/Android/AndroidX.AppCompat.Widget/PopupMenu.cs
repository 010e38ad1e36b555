// Stand-in for the Android host API (AndroidX.AppCompat.Widget.PopupMenu): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Views;
using System;

namespace AndroidX.AppCompat.Widget;

/// <summary>A menu popping up at a view; the host picks an item with ClickItem.</summary>
public class PopupMenu : Java.Lang.Object
{
	public PopupMenu(Context context, Android.Views.View anchor) { Anchor = anchor; Menu = new Android.Views.Menu(context); }
	public Android.Views.View Anchor { get; }
	public IMenu Menu { get; }
	public bool IsShowing { get; private set; }
	public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
	public event EventHandler<DismissEventArgs> DismissEvent;
	public void Inflate(int menuRes) => new MenuInflater(Anchor.Context).Inflate(menuRes, Menu);
	/// <summary>Raised when a popup menu is shown (a host finds it there).</summary>
	public static event EventHandler Shown;
	public void Show() { IsShowing = true; Shown?.Invoke(this, EventArgs.Empty); }
	public void Dismiss() { if (!IsShowing) return; IsShowing = false; DismissEvent?.Invoke(this, new DismissEventArgs()); }
	public bool ClickItem(int itemId)
	{
		var item = Menu.FindItem(itemId);
		return item != null && ClickItem(item);
	}
	/// <summary>Picks an item (items added by title alone share the id 0).</summary>
	public bool ClickItem(IMenuItem item)
	{
		var e = new MenuItemClickEventArgs(false, item);
		MenuItemClick?.Invoke(this, e);
		Dismiss();
		return e.Handled;
	}
	public class MenuItemClickEventArgs : EventArgs { public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; } public bool Handled { get; set; } public IMenuItem Item { get; } }
	public class DismissEventArgs : EventArgs { }
}
