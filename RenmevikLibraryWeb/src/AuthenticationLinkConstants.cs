namespace Renmevik.Library.Web
{
   /// <summary>
   /// Helper class to provide all Authentication links constants
   /// </summary>
   public static class AuthenticationLinkConstants
   {
      #region Authentication Link Constants

      /// <summary>
      /// Share Url Parameter Key for the authentication Identity Provider
      /// </summary>
      public const string URL_IDENTITY_PROVIDER_PARAM = "idp";

      /// <summary>
      /// Share Url Parameter Key for the authentication corporation Organization Id
      /// </summary>
      public const string URL_ORGANIZATION_ID_PARAM = "oid";

      /// <summary>
      /// Share Url Parameter Key for the authentication corporation Product Id
      /// </summary>
      public const string URL_PRODUCT_ID_PARAM = "pid";

      /// <summary>
      /// Share Url Parameter Key for the authentication callback url
      /// </summary>
      public const string URL_CALLBACK_URL_PARAM = "cbu";

      /// <summary>
      /// Callback URL Query Paramater sent to client for automatic login check : action successfull with Session Secret ID expressed via alid query parameter
      /// </summary>
      /// <remarks>Warning : hard coded same name existing in jssdk handler AccountManagement side (console.controlers.js </remarks>
      public const string CALLBACK_URL_AUTOMATIC_LOGIN_ID_PARAM = "alid";

      #endregion
   }
}
