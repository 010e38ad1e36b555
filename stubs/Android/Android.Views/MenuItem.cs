// Stand-in for the Android host API (Android.Views.MenuItem): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;

namespace Android.Views;

public class MenuItem : Java.Lang.Object, IMenuItem
{
	readonly Context m_context;
	Menu m_subMenu;
	public MenuItem(Context context, int groupId, int itemId, string title) { m_context = context; GroupId = groupId; ItemId = itemId; TitleFormatted = title; }
	public int ItemId { get; }
	public int GroupId { get; }
	public string TitleFormatted { get; private set; }
	public bool IsVisible { get; private set; } = true;
	public bool IsEnabled { get; private set; } = true;
	public bool IsChecked { get; private set; }
	public bool IsCheckable { get; private set; }
	public ShowAsAction ShowAsAction { get; private set; }
	public Android.Graphics.Drawables.Drawable Icon { get; private set; }
	public View ActionView { get; private set; }
	public ISubMenu SubMenu => m_subMenu;
	internal ISubMenu MakeSubMenu() => m_subMenu = new Menu(m_context, this);
	public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
	public IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon) { Icon = icon; return this; }
	public IMenuItem SetIcon(int iconRes) { Icon = m_context.Resources.GetDrawable(iconRes); return this; }
	public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
	public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
	public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
	public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
	public IMenuItem SetActionView(View view) { ActionView = view; return this; }
	public void SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum) => ShowAsAction = actionEnum;
	public bool IsActionViewExpanded { get; private set; }
	/// <summary>Shows the action view on the screen's action bar (as Android's toolbar does) and tells it.</summary>
	public bool ExpandActionView()
	{
		if (ActionView == null) return false;
		if (!IsActionViewExpanded)
		{
			IsActionViewExpanded = true;
			(m_context as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar.ShowActionView(this);
			(ActionView as ICollapsibleActionView)?.OnActionViewExpanded();
		}
		return true;
	}
	/// <summary>Tells the expanded action view it collapses and takes it off the action bar (back does it first).</summary>
	public bool CollapseActionView()
	{
		if (!IsActionViewExpanded) return false;
		IsActionViewExpanded = false;
		(ActionView as ICollapsibleActionView)?.OnActionViewCollapsed();
		(m_context as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar.HideActionView(this);
		return true;
	}
}
