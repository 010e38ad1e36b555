namespace Renmevik.Library.Web
{
   /// <summary>
   /// Enumaretes the link target sections supported to created permalink.
   /// </summary>
   public enum PermaLinkTarget
   {
      /// <summary>
      /// The member names are probably sent as text, so renaming a member would change the links.
      /// </summary>
      Login,
      ForgotLogin,
      CreateAccount,
      ManageAccount,
      ManageDevices,
      NotificationsSettings,
      ManageChannelSubscriptions,
      myRenmevikPremiumTrial,
      RenewMyRenmevikPremium,
      UpgradeMyRenmevikPremium,
      DisplayContent,
      Passport,
      Preferences,
      RedirectToStore,
   }
}
