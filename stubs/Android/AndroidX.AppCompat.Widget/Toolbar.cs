// Stand-in for the Android host API (AndroidX.AppCompat.Widget.Toolbar): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System;

namespace AndroidX.AppCompat.Widget;

/// <summary>A toolbar: title, colours and navigation click.</summary>
public class Toolbar : ViewGroup
{
	public Toolbar(Context context) : base(context) { }
	public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	public string Title { get; set; }
	public string Subtitle { get; set; }
	public Color TitleTextColor { get; private set; }
	public IMenu Menu => m_menu ??= new Android.Views.Menu(Context);
	Android.Views.Menu m_menu;
	public event EventHandler<NavigationClickEventArgs> NavigationClick;
	public void SetTitleTextColor(Color color) => TitleTextColor = color;
	public void SetNavigationIcon(int resId) { }
	public void PerformNavigationClick() => NavigationClick?.Invoke(this, new NavigationClickEventArgs());
	public class NavigationClickEventArgs : EventArgs { }
}
