namespace Renmevik.Library.Web
{
   /// <summary>
   /// Enumaretes the web pages supported by the Renmevik Web site.
   /// </summary>
   public enum WebPageEnum
   {
      /// <summary>
      /// Path matching uses the member name, so renaming a member changes which links are
      /// recognised as that page.
      /// </summary>
      Home,
      Videos,
      Player,
      PlayerPlaylist,

      ChannelHome,

      Print, // sharing print
      EmbedPreview, // sharing embed

      SignUp,
      Login,
      Dispatch,
   }
}
