using System.ComponentModel;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// What the application allows and shows: sign-in options, menus, sharing, in-app purchases and
	/// the features that the subscription unlocks. ApplicationConfiguration implements it; change
	/// notifications follow the subscription.
	/// </summary>
	public interface IApplicationConfiguration : INotifyPropertyChanged
	{
		#region Properties

		bool IsUnlockable { get; }
		bool AllowAnonymousLogin { get; }
		bool AllowSignUp { get; }
		bool AllowFacebookSignIn { get; }
		bool ForceMyRenmevik { get; }
		bool ForceLogin { get; }
		bool ShowDisclaimer { get; }
		string Disclaimer { get; }
		bool ShowEula { get; }
		string Eula { get; }
		bool IsBranded { get; }
		bool ShowBrandedMenu { get; }
		bool ShowIntroduction { get; }
		bool ShowSubscriptionsMenu { get; }
		bool ShowAllVideosMenu { get; }
		bool ShowCollectionsMenu { get; }
		bool ShowFavoritesMenu { get; }
		bool ShowPlaylistsMenu { get; }
		bool HasWebNavigation { get; }
		bool AllowShareTheApp { get; }
		string ShareTheAppLinkiOS { get; }
		string ShareTheAppLinkAndroid { get; }
		bool HasInAppPurchases { get; }
		string[] InAppProductIds { get; }
		string WebNavigationUrl { get; }
		bool CloudEnabled { get; }
		bool AllowScratchPad { get; }
		bool AllowEditRemoteDocument { get; }
		bool AllowAnyIPSource { get; }
		bool AllowSomeIPSources { get; }
		bool AllowLiveCollaboration { get; }

		#endregion Properties
	}
}
