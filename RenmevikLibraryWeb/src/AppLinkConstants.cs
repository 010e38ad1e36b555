namespace Renmevik.Library.Web
{
   /// <summary>
   /// Commands that can be passed to the Download/Open Renmevik App URL
   /// </summary>
   public enum AppLinkCommand
   {
      /// <summary>
      /// Redirects to app or appstore to download Renmevik App
      /// </summary>
      Download,

      /// <summary>
      /// Redirects to app. If app not available redirects to appstore to download Renmevik App.
      /// </summary>
      View
   }

   /// <summary>
   /// Scheme used by links that open the app directly.
   /// </summary>
   internal static class AppLinkConstants
   {
      public const string RENMEVIK_APP_SCHEME = "dcpl";
   }
}
