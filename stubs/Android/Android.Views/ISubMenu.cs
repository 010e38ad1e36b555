// Stand-in for the Android host API (Android.Views.ISubMenu): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Views;

public interface ISubMenu : IMenu
{
	IMenuItem Item { get; }
}
