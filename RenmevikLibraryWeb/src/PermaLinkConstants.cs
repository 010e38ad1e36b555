namespace Renmevik.Library.Web
{
   /// <summary>
   /// Parameter names used in permalinks; changing a value breaks links that were already shared.
   /// </summary>
   public static class PermaLinkConstants
   {
      #region Permalink Constants

      /// <summary>
      /// Share Url Parameter Key for the entry to be opened in Renmevik.TV Website
      /// </summary>
      public const string URL_TARGET_PARAM = "permaLinkTarget";

      /// <summary>
      /// Share Url Parameter Key for the entry site Id from which the permalink is requested by an application.
      /// </summary>
      /// <remarks>The name "appTrackingInfo" is a legacy fr sharing link</remarks>
      public const string URL_APPTRACKINGINFO_PARAM = "permaLinkSource";

      /// <summary>
      /// Share Url Parameter Key for the entry content reference id and socialmedia
      /// </summary>
      public const string URL_CONTENT_REF_PARAM = "permaLinkContentRef";
      #endregion
   }
}
