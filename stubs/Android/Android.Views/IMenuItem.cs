// Stand-in for the Android host API (Android.Views.IMenuItem): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Android.Views;

public interface IMenuItem : IJavaObject
{
	int ItemId { get; }
	int GroupId { get; }
	string TitleFormatted { get; }
	bool IsVisible { get; }
	bool IsEnabled { get; }
	bool IsChecked { get; }
	bool IsCheckable { get; }
	Android.Graphics.Drawables.Drawable Icon { get; }
	View ActionView { get; }
	ISubMenu SubMenu { get; }
	IMenuItem SetTitle(string title);
	IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon);
	IMenuItem SetIcon(int iconRes);
	IMenuItem SetEnabled(bool enabled);
	IMenuItem SetVisible(bool visible);
	IMenuItem SetChecked(bool @checked);
	IMenuItem SetCheckable(bool checkable);
	IMenuItem SetActionView(View view);
	void SetShowAsAction([GeneratedEnum] ShowAsAction actionEnum);
	bool ExpandActionView();
}
