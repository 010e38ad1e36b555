namespace Renmevik.Library.Web
{
   using System;
   using System.Collections.Specialized;
   using System.Web;

   /// <summary>
   /// Parser class for DCP (Renmevik Connected Platform) related web links.
   /// </summary>
   /// <remarks>This parser may be used on any platforms (UWP, Client) but does not manage the hashtags
   /// since they are specific to the UWP OS.
   /// </remarks>
   public class WebQueryStringParser
   {
      /// <summary>
      /// Used to locate the start of the query string; everything after the first "?" is treated as
      /// the query, so an earlier "?" in the path would shift it.
      /// </summary>
      protected const string QUERY_DELIMITER = @"?";

      /// <summary>
      /// Split  url querystring to get the provided parameters. An unescape mecanism is also executed to get the "unhasshed"
      /// linl if Unhashed is set to true (which is the default value)
      /// </summary>
      /// <param name="queryString"></param>
      /// <param name="unhashed"></param>
      /// <returns></returns>
      public static NameValueCollection GetQueryStringParams(string queryString, bool unhashed = true)
      {
         // Null or empty input returns null rather than an empty collection, so every caller must
         // check for null before reading parameters.
         if (!string.IsNullOrEmpty(queryString))
         {
            string queryToParse = queryString;

            if (unhashed)
            {
               // Drops everything from an escaped "#" onward, so a fragment that was
               // percent-encoded into the query does not leak into the last parameter value.
               queryToParse = GetUnHashedQuery(queryString);
            }

            return HttpUtility.ParseQueryString(queryToParse);
         }

         return null;
      }

      /// <summary>
      /// Return the unhashed version of the query string.
      /// </summary>
      /// <param name="queryString"></param>
      /// <returns></returns>
      /// <remarks>This parser may be used on any platforms (UWP, Client) but does not manage the hashtags
      /// since they are specific to the UWP OS.
      /// </remarks>
      public static string GetUnHashedQuery(string queryString)
      {
         if (!string.IsNullOrEmpty(queryString))
         {
            // https://www.w3.org/TR/html50/browsers.html#navigate-fragid
            var hashCode = Uri.EscapeDataString("#");
            // Looks for the escaped form "%23", not a literal "#"; a raw "#" is left in place here
            // and must be cut off by the caller.
            var hashStart = queryString.IndexOf(hashCode);

            if (hashStart >= 0)
            {
               return queryString.Substring(0, hashStart);
            }
         }
         return queryString;
      }

      #region DFSharing from url methods

      /// <summary>
      /// Get the url query string between the ? and # chars of the url
      /// </summary>
      /// <param name="url"></param>
      /// <returns>The Query string value or null in case or error or string.empty if no query string</returns>
      public static string GetUrlQueryString(string url)
      {
         try
         {
            // IndexOf finds the first "?", so for "a?b=1#c?d" the query is "b=1" and the second
            // "?" stays in the fragment.
            var querystringStart = url.IndexOf(QUERY_DELIMITER);
            if (querystringStart >= 0)
            {
               var querystring = url.Substring(querystringStart + QUERY_DELIMITER.Length);
               var fragmentIndex = querystring.IndexOf(@"#");
               if (fragmentIndex >= 0)
               {
                  // A raw "#" ends the query, as in a browser; "x=1#y" yields "x=1".
                  querystring = querystring.Substring(0, fragmentIndex);
               }
               return querystring;
            }
            return string.Empty;
         }
         catch (Exception)
         {
            // Null means the input could not be read (for example a null url), while an empty
            // string means there was no query at all.
            return null;
         }
      }

      /// <summary>
      /// Get the Url escaped video fragment.
      /// </summary>
      /// <param name="url"></param>
      /// <returns></returns>
      /// <remarks>This parser may be used on any platforms (UWP, Client) but does not manage the hashtags
      /// since they are specific to the UWP OS.
      /// </remarks>
      public static string GetUrlUnescapedFragment(string url)
      {
         try
         {
            // The first "#" starts the fragment; any further "#" characters stay part of the
            // fragment text.
            var fragmentStart = url.IndexOf(@"#");
            if (fragmentStart >= 0)
            {
               string fragment = string.Empty;
               fragment = url.Substring(fragmentStart + @"#".Length);
               return UnescapeFragment(fragment);
            }
            return string.Empty;
         }
         catch (Exception)
         {
            // Null signals a failure such as a null url, as distinct from an empty string for a
            // url with no fragment.
            return null;
         }
      }

      /// <summary>
      /// Obtient la version unescaped du fragment des Urls DFP
      /// </summary>
      /// <param name="fragment">La valeur du fragment à unecapper</param>
      /// <returns>La valeur du fragment unescaped</returns>
      /// <remarks>This parser may be used on any platforms (UWP, Client) but does not manage the hashtags
      /// since they are specific to the UWP OS.
      /// </remarks>
      public static string UnescapeFragment(string fragment)
      {
         if (!string.IsNullOrEmpty(fragment))
         {
            // A leading "!" marks a "#!" style fragment; only one "!" is removed, so "!!a" becomes
            // "!a".
            if (fragment.StartsWith(@"!"))
            {
               fragment = fragment.Substring(@"!".Length, fragment.Length - @"!".Length);
            }

            // UrlDecode also turns "+" into a space, so a literal plus sign in the fragment has to
            // be sent as "%2B".
            return HttpUtility.UrlDecode(fragment);
         }

         return string.Empty;
      }

      /// <summary>
      /// Get the DCP reference from a provided DCP url
      /// </summary>
      /// <param name="url">Url from the browser or given url</param>
      /// <returns>DCP Reference</returns>
      /// <remarks>This call convert the url into non hashtag base before calling GetDCPRefParamFromQueryString</remarks>
      public static Library.Base.DCPReference GetDCPRefFromUrlParam(string url)
      {
         if (string.IsNullOrEmpty(url))
         {
            return null;
         }

         // A url without "?" gives an empty query, and GetQueryStringParams then returns null, so
         // the result is null and no exception is thrown.
         return GetDCPRefParamFromQueryString(GetUrlQueryString(url));
      }

      /// <summary>
      /// Get the DCP reference in a UnescapedQuery string variable if exist
      /// </summary>
      /// <param name="queryString">Unescaped query string containing "CR" parameter</param>
      /// <returns>Return the DCP Reference or null if none available or not parsable DCP reference in String</returns>
      /// <remarks>This call requires a querystring not in hastag mode. <see cref="GetUnHashedQuery"/></remarks>
      public static Library.Base.DCPReference GetDCPRefParamFromQueryString(string queryString)
      {
         var nvCollection = GetQueryStringParams(queryString, true);
         if (nvCollection != null && nvCollection.Count > 0)
         {
            // The key lookup ignores case, so "cr" also matches.
            var crParamsValue = nvCollection[@"CR"];
            if(!string.IsNullOrEmpty(crParamsValue))
            {
               try
               {
                  // An unparsable value makes the constructor throw; the catch turns that into
                  // null so a bad link reads the same as a link without a reference.
                  return new Library.Base.DCPReference(crParamsValue);
               }
               catch(Exception)
               {
                  // Non valid content
                  return null;
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Retrieve the ApplicationContext from the provided URL if applicable. ApplicationContext is a serialized string in a url escaped fragment as "#<serialized app context">
      /// </summary>
      /// <param name="channelId"></param>
      /// <param name="collectionId"></param>
      /// <param name="sharedUrl"></param>
      /// <returns>The ApplicationContext if applicable</returns>
      /// <remarks>This parser may be used on any platforms (UWP, Client) but does not manage the hashtags since they are specific to the UWP OS.</remarks>
      private static Library.Common.IApplicationContext GetApplicationContextFragment(long channelId, long? collectionId, string sharedUrl)
      {
         try
         {
            var urlEscapedFragment = GetUrlUnescapedFragment(sharedUrl);
            if (!string.IsNullOrEmpty(urlEscapedFragment))
            {
               // The context is bound to the reference's channel before deserialising, so a
               // fragment cannot pick its own channel.
               var appContext = new Library.Common.ApplicationContext(channelId);
               if (appContext.Deserialize(urlEscapedFragment, collectionId))
               {
                  return appContext;
               }
            }
            return null;
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Get the parsed ApplicationContext from a provided url querystring
      /// </summary>
      /// <param name="channelId"></param>
      /// <param name="collectionId"></param>
      /// <param name="queryString"></param>
      /// <returns></returns>
      /// <remarks>This method may be used on any platforms (UWP, Client) but does not manage the hashtags from URL. <see cref="GetUnHashedQuery"/> </remarks>
      private static Library.Common.IApplicationContext GetApplicationContextParam(long channelId, long? collectionId, string queryString)
      {
         var nvCollection = GetQueryStringParams(queryString, true);
         if (nvCollection != null && nvCollection.Count > 0)
         {
            var contextParamValue = nvCollection[@"ctx"];
            if (!string.IsNullOrEmpty(contextParamValue))
            {
               try
               {
                  var appContext = new Library.Common.ApplicationContext(channelId);
                  if (appContext.Deserialize(contextParamValue, collectionId))
                  {
                     return appContext;
                  }
               }
               catch (Exception)
               {
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Get the Application context for DCP links. Check in Fragment and Url Param and return requested App context
      /// </summary>
      /// <param name="dcpRef">An extracted dcp reference</param>
      /// <param name="url">The current url</param>
      /// <returns>an IApplication context or null if not available</returns>
      public static Library.Common.IApplicationContext GetApplicationContextFromUrlFragmentOrUrlParam(Library.Base.DCPReference dcpRef, string url)
      {
         if (dcpRef != null && dcpRef.PoolId > 0) // pool id is mandatory
         {
            var channelId = dcpRef.PoolId;
            // A collection id is passed only for a shared collection; when a match id is set it is
            // withheld. For example collection 5 with match 0 passes 5, while collection 5 with
            // match 7 passes null.
            var collectionId = (dcpRef.CollectionId > 0 && dcpRef.MatchId <= 0) ? (long?)dcpRef.CollectionId : null; // only send collectionId if this is a shared collection (not a match) => used to record visits
            // The fragment is tried first and the "ctx" query parameter only as a fallback, so
            // when both are present the fragment wins.
            var appContext = GetApplicationContextFragment(channelId, collectionId,  url);
            if (appContext == null)
            {
               appContext = GetApplicationContextParam(channelId, collectionId, GetUrlQueryString(url));
            }

            // A context whose channel differs from the link's pool id is discarded and null is
            // returned.
            if (appContext != null && appContext.ChannelId == channelId)
            {
               return appContext;
            }
         }

         return null;
      }

      /// <summary>
      /// Default constructor
      /// </summary>
      public WebQueryStringParser()
      {
      }
      #endregion
   }
}
