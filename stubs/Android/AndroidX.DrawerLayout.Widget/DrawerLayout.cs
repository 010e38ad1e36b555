// Stand-in for the Android host API (AndroidX.DrawerLayout.Widget.DrawerLayout): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;

namespace AndroidX.DrawerLayout.Widget;

/// <summary>A layout with a drawer that opens and closes, telling its listeners.</summary>
public class DrawerLayout : ViewGroup
{
	public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2;
	readonly List<IDrawerListener> m_listeners = new List<IDrawerListener>();
	bool m_open;
	public DrawerLayout(Context context) : base(context) { }
	public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public DrawerLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public int LockMode { get; private set; }
	public void AddDrawerListener(IDrawerListener listener) => m_listeners.Add(listener);
	public void RemoveDrawerListener(IDrawerListener listener) => m_listeners.Remove(listener);
	public void SetDrawerLockMode(int lockMode) { LockMode = lockMode; if (lockMode == LockModeLockedClosed) CloseDrawers(); }
	public bool IsDrawerOpen(int gravity) => m_open;
	/// <summary>
	/// Gravity is ignored and one flag stands for every drawer, and only OnDrawerOpened is called,
	/// where AndroidX also reports slide and state changes.
	/// </summary>
	public void OpenDrawer(int gravity) { if (m_open || LockMode == LockModeLockedClosed) return; m_open = true; foreach (var l in m_listeners.ToArray()) l.OnDrawerOpened(this); }
	public void CloseDrawer(int gravity) => CloseDrawers();
	public void CloseDrawers() { if (!m_open) return; m_open = false; foreach (var l in m_listeners.ToArray()) l.OnDrawerClosed(this); }
	public interface IDrawerListener : IJavaObject
	{
		void OnDrawerClosed(Android.Views.View drawerView);
		void OnDrawerOpened(Android.Views.View drawerView);
		void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
		void OnDrawerStateChanged(int newState);
	}
}
