/*
 * Parses a shared http(s) link once in the constructor and then answers questions about it: which
 * kind of host it uses (development, production, official or short), which site page it targets,
 * and which application context or limited-access request it carries. Every host property builds
 * on IsDevelopmentUrl, and page checks match the path first and then fall back to the legacy "t"
 * query value. Context and access extraction go through WebQueryStringParser on the absolute URI.
 * Each member that reads content from the link throws for short links, which the exception
 * messages say must first be looked up on the web service.
 */
namespace Renmevik.Library.Web
{
   using System;
   using System.Collections.Generic;
   using System.Collections.Specialized;
   using System.Web;
   using Library.Base;
   using Library.Common;
   using Renmevik.DCPSecurity.Base;

   public class WebLinkParser
   {
      /// <summary>
      /// Key of the legacy page parameter; its value is looked up in LEGACY_PAGE_PARAM_MAPPER when
      /// the path names no page.
      /// </summary>
      private const string SHARED_URL_TYPE_PARAMETER_KEY = "t";

      private System.Uri m_uri;
      /// <summary>
      /// Filled once in the constructor and read only by the legacy page lookup.
      /// </summary>
      private NameValueCollection m_params;

      /// <summary>
      /// Every failure surfaces as ArgumentException with the cause as inner exception: a null or
      /// relative URL, or a non-http(s) scheme, whose own ArgumentException is wrapped again by the
      /// catch.
      /// </summary>
      public WebLinkParser(string url)
      {
         try
         {
            m_uri = new System.Uri(url);
            if (m_uri.Scheme.ToLower() != "http" && m_uri.Scheme.ToLower() != "https")
            {
               throw new System.ArgumentException("provided URI is not a http(s) scheme URI");
            }
            m_params = HttpUtility.ParseQueryString(m_uri.Query);
         }
         catch(Exception e)
         {
            throw new System.ArgumentException("Invalid url to parse", e);
         }
      }

      public string HostName
      {
         get { return m_uri.Host; }
      }

      public bool IsDevelopmentUrl
      {
         get
         {
            try
            {
               // Development means the host contains the fixed address prefix or "localhost" (both
               // case-sensitive), or contains "dev." and ends with ".com" ignoring case; for
               // example "dev.foo.com" qualifies while "dev.foo.net" does not. Any exception
               // yields false.
               return !string.IsNullOrEmpty(HostName) && (HostName.Contains("192.168.168") || HostName.Contains("localhost") || (HostName.ToLower().Contains("dev.") && HostName.ToLower().EndsWith(".com")));
            }
            catch (Exception)
            { }
            return false;
         }
      }

      public bool IsProductionUrl
      {
         get
         {
            // This is the plain complement of the development test, so any unrelated host also
            // counts as production; IsOfficialRenmevikProductionUrl narrows it further.
            return !IsDevelopmentUrl;
         }
      }

      public bool IsOfficialRenmevikProductionUrl
      {
         get
         {
            // Any non-development host whose domain label before the top-level domain is
            // "renmevik" or "renmeviktv", in any letter case, qualifies, as does the production
            // short host.
            if (IsProductionUrl)
            {
               var labels = HostName.ToLower().TrimEnd('.').Split('.');
               if(labels.Length >= 2 && (labels[labels.Length - 2] == "renmevik" || labels[labels.Length - 2] == "renmeviktv"))
               {
                  return true;
               }
               else if (IsRenmevikShortUrl)
               {
                  return true;
               }
               
            }
            return false;
         }
      }

      public bool IsRenmevikShortUrl
      {
         get
         {
            // On development hosts any host containing "short" counts; elsewhere only an exact
            // case-insensitive match of the short host does.
            if (IsDevelopmentUrl)
            {
               return this.HostName.ToLower().Contains("short");
            }

            return string.CompareOrdinal(m_uri.Host.ToLower(), "short.renmevik.example") == 0;
         }
      }

      public string ShortName
      {
         get
         {
            if(!IsRenmevikShortUrl)
            {
               throw new InvalidOperationException("Cannot get short name from non-short urls.");
            }
            // Removes the surrounding slashes from the path only, so "/abc/" gives "abc" while
            // "/a/b" keeps its inner slash as "a/b".
            return m_uri.AbsolutePath.Trim('/');
         }
      }

      public IApplicationContext GetApplicationContext()
      {
         if (IsRenmevikShortUrl)
         {
            throw new InvalidOperationException("Cannot get context from short urls. Must call LookupShortURL on web service before.");
         }

         // Returns null unless the CR query parameter parses into a reference with a positive pool
         // id.
         var dcpReference = WebQueryStringParser.GetDCPRefFromUrlParam(m_uri.AbsoluteUri);
         if (dcpReference != null && dcpReference.PoolId > 0) // pool id is mandatory
         {
            var appContext = WebQueryStringParser.GetApplicationContextFromUrlFragmentOrUrlParam(dcpReference, m_uri.AbsoluteUri);
            var viewMode = GetApplicationMode(dcpReference, appContext);

            if (viewMode == ApplicationMode.ViewModeEnum.Player)
            {
               var contentContext = appContext?.ContentContext;
               var playerContext = appContext?.PlayerContext;
               // Without a context player and without a match id, the player context stays null.
               if (playerContext == null && dcpReference.MatchId > 0)
               {
                  playerContext = new PlayerContext(dcpReference);
               }
               return new ApplicationContext(dcpReference.PoolId, viewMode, contentContext, playerContext);
            }
            else
            {

               // content context is mandatory
               var contentContext = appContext?.ContentContext;
               if (contentContext == null)
               {
                  // create a default one
                  contentContext = new ContentContext(new SearchContext(), true, dcpReference.CollectionId <= 0 ? (long?)null : dcpReference.CollectionId);
               }
               // Organizer results never carry a player context, even when the parsed context held
               // one.
               return new ApplicationContext(dcpReference.PoolId, viewMode, contentContext, null);
            }
         }
         return null;
      }

      /// <summary>
      /// The result is Player when a context is present and in player mode, or when there is no
      /// context and MatchId &gt; 0; every other case, including a missing reference or a pool id
      /// of 0 or less, gives Organizer.
      /// </summary>
      private ApplicationMode.ViewModeEnum GetApplicationMode(DCPReference dcpReference, IApplicationContext appContext)
      {
         if (dcpReference != null && dcpReference.PoolId > 0) // pool id is mandatory
         {
            // give prority to ApplicationContent if exist
            if (appContext != null)
            {
               // A context that is present takes priority: when it is not in player mode the result
               // is Organizer, even if the reference carries a match id.
               if (appContext.ApplicationMode.ViewMode == ApplicationMode.ViewModeEnum.Player)
               {
                  return ApplicationMode.ViewModeEnum.Player;
               }
            }
            else if (dcpReference.MatchId > 0)
            {
               return ApplicationMode.ViewModeEnum.Player;
            }
         }
         return ApplicationMode.ViewModeEnum.Organizer;
      }

      public LimitedAccessRequest GetLimitedAccessRequest()
      {
         if (IsRenmevikShortUrl)
         {
            throw new InvalidOperationException("Cannot get limited access from short urls. Must call LookupShortURL on web service before.");
         }

         // The query is cut at the first '#', and the unhashed parsing also cuts it at an escaped
         // '#', so parameters after either are ignored.
         string queryString = WebQueryStringParser.GetUrlQueryString(m_uri.AbsoluteUri);
         var nvCollection = WebQueryStringParser.GetQueryStringParams(queryString, unhashed: true);
         if (nvCollection != null && nvCollection.Count > 0)
         {
            var shareParamValue = nvCollection["sh"];
            if (!string.IsNullOrEmpty(shareParamValue))
            {
               // "sh" must equal "li" ignoring case; any other value gives null.
               if (string.Compare(shareParamValue, "li", true) == 0)
               {
                  // get from dcp ref
                  var accessIdParamValue = nvCollection["aid"];
                  Guid accessId = Guid.Empty;
                  // TryParse fails on a missing or malformed "aid", so the method returns null.
                  if (Guid.TryParse(accessIdParamValue, out accessId))
                  {
                     var dcpRef = WebQueryStringParser.GetDCPRefParamFromQueryString(queryString);
                     // Only a positive collection id is required here; unlike
                     // GetApplicationContext, the pool id is not checked.
                     if (dcpRef != null && dcpRef.CollectionId > 0)
                     {
                        var lr = new LimitedAccessRequest();
                        lr.AccessId = accessId;
                        lr.CollectionId = dcpRef.CollectionId;

                        return lr;
                     }
                  }
               }
            }
         }

         return null;
      }

      public bool MustBeHandledByApps
      {
         get
         {
            if (IsRenmevikShortUrl)
            {
               throw new InvalidOperationException("Cannot check if MustHandledByApps. Must call LookupShortURL on web service before.");
            }

            // only video and limited access page must be handled by app
            return IsVideosPage || IsPlayerPage || (IsDispatchPage && GetLimitedAccessRequest() != null);
         }
      }

      #region WebPage helpers

      bool IsPage(WebPageEnum webPage)
      {
         // This is a case-insensitive substring search anywhere in the path, so "/Player" also
         // matches a "/PlayerPlaylist/..." path, and a path match wins over the legacy parameter.
         var newAPI = !string.IsNullOrEmpty(m_uri.AbsolutePath) && m_uri.AbsolutePath.IndexOf("/" + webPage.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
         if (newAPI)
         {
            return true;
         }
         else // Legacy API
         {
            var legacyPage = GetLegacyWebPage();
            return legacyPage != null && legacyPage == webPage;
         }
      }

      // Legacy Mapper
      static readonly Dictionary<string, WebPageEnum> LEGACY_PAGE_PARAM_MAPPER = new Dictionary<string, WebPageEnum>
      {
         { "mv", WebPageEnum.Videos },
         { "v", WebPageEnum.Player },
         { "pl", WebPageEnum.PlayerPlaylist },
         { "l", WebPageEnum.Dispatch },
         { "ch", WebPageEnum.ChannelHome },
      };

      private bool IsVideosPage
      {
         get
         {
            return this.IsPage(WebPageEnum.Videos);
         }
      }

      private bool IsPlayerPage
      {
         get
         {
            // Playlist player pages count as player pages too.
            return this.IsPage(WebPageEnum.Player) || this.IsPlayerPlaylistPage;
         }
      }

      private bool IsPlayerPlaylistPage
      {
         get
         {
            return this.IsPage(WebPageEnum.PlayerPlaylist);
         }
      }

      private bool IsDispatchPage
      {
         get
         {
            return this.IsPage(WebPageEnum.Dispatch);
         }
      }

      private WebPageEnum? GetLegacyWebPage()
      {
         // Lookup uses the dictionary's default case-sensitive comparer, so "v" maps to Player but
         // "V" maps to nothing.
         var legacyPageParam = m_params[SHARED_URL_TYPE_PARAMETER_KEY];
         if (string.IsNullOrEmpty(legacyPageParam))
         {
            return null;
         }

         if (LEGACY_PAGE_PARAM_MAPPER.TryGetValue(legacyPageParam, out var webPage))
         {
            return webPage;
         }

         // An unknown legacy value gives null, which makes IsPage false for every page.
         return null;
      }

      #endregion
   }
}
