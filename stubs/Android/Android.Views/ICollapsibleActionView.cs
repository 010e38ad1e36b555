// Stand-in for the Android host API (Android.Views.ICollapsibleActionView): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

/// <summary>An action view told when its menu item expands or collapses it.</summary>
public interface ICollapsibleActionView
{
	void OnActionViewExpanded();
	void OnActionViewCollapsed();
}
