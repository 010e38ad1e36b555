// Stand-in for the Android host API (AndroidX.AppCompat.App.ActionBarDrawerToggle): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Views;

namespace AndroidX.AppCompat.App;

/// <summary>The hamburger button of a drawer: it follows the drawer's open state.</summary>
public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
{
	readonly AndroidX.DrawerLayout.Widget.DrawerLayout m_drawer;
	public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes) { m_drawer = drawerLayout; }
	public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes) : this(activity, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes) { }
	public bool DrawerIndicatorEnabled { get; set; } = true;
	public bool IsOpen { get; private set; }
	public void SyncState() => IsOpen = m_drawer?.IsDrawerOpen(AndroidX.Core.View.GravityCompat.Start) ?? false;
	public bool OnOptionsItemSelected(IMenuItem item)
	{
		if (item?.ItemId != 16908332 || m_drawer == null) return false;
		if (m_drawer.IsDrawerOpen(AndroidX.Core.View.GravityCompat.Start)) m_drawer.CloseDrawers(); else m_drawer.OpenDrawer(AndroidX.Core.View.GravityCompat.Start);
		return true;
	}
	public virtual void OnDrawerOpened(Android.Views.View drawerView) => IsOpen = true;
	public virtual void OnDrawerClosed(Android.Views.View drawerView) => IsOpen = false;
	public virtual void OnDrawerSlide(Android.Views.View drawerView, float slideOffset) { }
	public virtual void OnDrawerStateChanged(int newState) { }
}
