/*
 * Provides fixed absolute link strings for the apps to open: legal pages, account management,
 * store subscription settings, product promotion, download, feedback, rating, blog and about
 * pages, and social profiles. Nothing in the class builds or combines them, so each caller
 * receives exactly the string declared here.
 */
namespace Renmevik.Library.Web
{
   /// <summary>
   /// These are const fields, so C# copies their values into every compiled caller; a changed link
   /// only reaches another assembly after that assembly is rebuilt too.
   /// </summary>
   public static class WebLinkConstants
   {
      // Renmevik.tv related
      public const string DTV_TERMS_AND_CONDITIONS = @"http://www.renmeviktv.example/Links/TermsAndConditions"; // same for v1 and v2
      public const string DTV_PRIVACYPOLICY = @"http://www.renmeviktv.example/Links/PrivacyPolicy"; // same for v1 and v2

      // myRenmevik Account Management
      public const string DTV_FORGOTLOGIN = "http://www.renmeviktv.example/ForgotLogin"; // same for v1 and v2
      /// <summary>
      /// Unlike the forgot-login link above, this one is declared with https, and callers get the
      /// scheme exactly as written.
      /// </summary>
      public const string DTV_DELETEACCOUNT = "https://www.renmeviktv.example/Links/DeleteAccount";

      //Links to setting page to manage subscriptions
      public const string APPLE_MANAGESUBSCRIPTIONS = "https://apps.apple.com/account/subscriptions";
      public const string GOOGLE_MANAGESUBSCRIPTIONS = "https://play.google.com/store/account/subscriptions";
      public const string DFTV_MANAGESUBSCRIPTIONS = "https://www.renmeviktv.example/Links/MyRenmevikSubscription"; // same for v1 and v2

      // Renmevik Express
      public const string DEXPRESS_PROMO = @"http://www.renmevik.example/Express/Promo";
      public const string DEXPRESS_DOWNLOAD = @"http://www.renmevik.example/Express/AppStore";
      public const string DEXPRESS_DOWNLOAD_ANDROID = @"http://www.renmevik.example/Express/GooglePlay";
      public const string DEXPRESS_FEEDBACK = @"http://www.renmevik.example/Express/Feedback";
      /// <summary>
      /// The gift and rate entries reuse the AppStore or GooglePlay path and differ only in the
      /// query string, so whatever serves that path has to tell them apart by that query alone.
      /// </summary>
      public const string DEXPRESS_GIFT = @"http://www.renmevik.example/Express/AppStore?gift";
      public const string DEXPRESS_RATE = @"http://www.renmevik.example/Express/AppStore?rate";
      public const string DEXPRESS_RATE_IOS7 = @"http://www.renmevik.example/Express/AppStore?rateios7";
      public const string DEXPRESS_RATE_ANDROID = @"http://www.renmevik.example/Express/GooglePlay?rate";
      public const string DEXPRESS_BLOG = @"http://www.renmevik.example/Express/Blog";
      public const string DEXPRESS_ABOUT = @"http://www.renmevik.example/Express/About";

      // myRenmevik Express
      public const string MYDEXPRESS_PROMO = @"http://www.renmevik.example/myRenmevikExpress/Promo";
      /// <summary>
      /// This block repeats the Express block entry for entry, with the same final path segments
      /// and query strings under a different first path segment.
      /// </summary>
      public const string MYDEXPRESS_DOWNLOAD = @"http://www.renmevik.example/myRenmevikExpress/AppStore";
      public const string MYDEXPRESS_DOWNLOAD_ANDROID = @"http://www.renmevik.example/myRenmevikExpress/GooglePlay";
      public const string MYDEXPRESS_FEEDBACK = @"http://www.renmevik.example/myRenmevikExpress/Feedback";
      public const string MYDEXPRESS_GIFT = @"http://www.renmevik.example/myRenmevikExpress/AppStore?gift";
      public const string MYDEXPRESS_RATE = @"http://www.renmevik.example/myRenmevikExpress/AppStore?rate";
      public const string MYDEXPRESS_RATE_IOS7 = @"http://www.renmevik.example/myRenmevikExpress/AppStore?rateios7";
      public const string MYDEXPRESS_RATE_ANDROID = @"http://www.renmevik.example/myRenmevikExpress/GooglePlay?rate";
      public const string MYDEXPRESS_BLOG = @"http://www.renmevik.example/myRenmevikExpress/Blog";
      public const string MYDEXPRESS_ABOUT = @"http://www.renmevik.example/myRenmevikExpress/About";

      // Renmevik Note
      public const string DFNOTE_PROMO = @"http://www.renmevik.example/Note/Promo";
      /// <summary>
      /// The Note block adds an import entry and has no gift or rate variants, so its set of keys
      /// is not the same as the Express blocks.
      /// </summary>
      public const string DFNOTE_FEEDBACK = @"http://www.renmevik.example/Note/Feedback";
      public const string DFNOTE_APPSTORE = @"http://www.renmevik.example/Note/AppStore";
      public const string DFNOTE_GOOGLE_PLAY = @" http://www.renmevik.example/Note/GooglePlay";
      public const string DFNOTE_DF7 = @"http://www.renmevik.example/Note/Import";
      public const string DFNOTE_BLOG = @"http://www.renmevik.example/Note/Blog";
      public const string DFNOTE_ABOUT = @"http://www.renmevik.example/Note/About";

      // Renmevik EasyTAG
      public const string EASYTAG_FEEDBACK = @"http://www.renmevik.example/easytag/feedback";

      // Social Media
      public const string RENMEVIK_FACEBOOK = @"http://www.facebook.com/renmevik";
      public const string RENMEVIK_TWITTER = @"http://twitter.com/renmevik";
      /// <summary>
      /// Both Android promo links carry the same df_source query value and differ only in their
      /// path.
      /// </summary>
      public const string MYRENMEVIK_PROMO_ANDROID = @"http://www.renmevik.example/Mobile?df_source=Android";
      public const string MYRENMEVIK_PLANS_ANDROID = @"http://www.renmevik.example/Plans?df_source=Android";
   }
}
