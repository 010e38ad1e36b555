/*
 * Builds absolute site URLs by joining a server root that always ends in "/" with a page file name
 * taken from a WebPageEnum member, then adding query parameters and an optional "#" bookmark.
 * Query values pass through BuildQueryParam, which escapes them and yields an empty string for
 * missing input, and AppendUrlQuery then skips empty parameters. Because of this, optional parts
 * can be chained without null checks. Content references, login messages, redirect targets, embed
 * sizes and a serialized application context are each turned into parameters or bookmarks this
 * way.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Library.Common;

namespace Renmevik.Library.Web
{             
    public class WebLinkBuilder
    {
        /// <summary>
        /// The numeric value, not the name, is sent as the LMsg parameter, so member order must not
        /// change.
        /// </summary>
        public enum LoginMessageType
        {
            NO_MESSAGE = 0,
            LOG_IN_FOR_ADDING_DOC_TO_FAVORITES,
            LOG_IN_FOR_ADDING_CHANNEL_TO_FAVORITES,
            LOG_IN_FOR_SUBSCRIPTION,
            ACCESS_DENIED,
            LOG_IN_FOR_ADDING_COMMENT,
            TOKEN_EXPIRED,
            CHANNEL_EXPIRED,
            LOG_IN_FOR_FILTERING_EVENTS,
            LOG_IN_FOR_MYRENMEVIK_TRIAL,
            LOG_IN_TO_DELETE_ACCOUNT
        }

        public const string URL_HASH_STRING = "#";
        public const string PATH_PREFIX = "/";
        public const string GOOGLE_CRAWLER_TAG = "!";

        /// <summary>
        /// After construction this always ends with "/", so page names are appended without a
        /// separator.
        /// </summary>
        private string m_serverRootPathAndPort = string.Empty;

        public WebLinkBuilder(string serverRootPathAndPort)
        {
            if (string.IsNullOrEmpty(serverRootPathAndPort))
            {
                throw new ArgumentException("WebLinkBuilder cannot be created with a null or empty server path.");
            }

            this.m_serverRootPathAndPort = serverRootPathAndPort;

            if (!this.m_serverRootPathAndPort.EndsWith(PATH_PREFIX))
            {
                this.m_serverRootPathAndPort = this.m_serverRootPathAndPort + PATH_PREFIX;
            }
        }

        /// <summary>
        /// Plain concatenation with no escaping or check, so a page beginning with "/" gives a
        /// doubled slash.
        /// </summary>
        public string BuildServerAndPageUrl(string page)
        {
            return this.m_serverRootPathAndPort + page;
        }

        protected string BuildServerAndPageUrl(WebPageEnum webPage)
        {
            return this.BuildServerAndPageUrl(this.BuildWebPageUrlFilename(webPage));
        }

        protected string BuildWebPageUrlFilename(WebPageEnum webPage)
        {
            // The page file name is the enum member name, so renaming a member changes the URL.
            return webPage.ToString();
        }

        #region url & param operations
        /// <summary>
        /// A null reference returns the page unchanged. Otherwise the reference's path form is
        /// added as the content-ref parameter, with "?" or "&amp;" chosen by AppendUrlQuery.
        /// </summary>
        public string AppendContentRefQueryUrl(string page, DCPReference contentRef)
        {
            string output = page;
            if (contentRef != null)
            {
                output = this.AppendUrlQuery(output, this.BuildContentRefQueryParam(contentRef));
            }
            return output;
        }

        /// <summary>
        /// Uses "&amp;" if the url already has a "?", else "?"; an empty param or url returns url
        /// unchanged.
        /// </summary>
        public string AppendUrlQuery(string url, string queryParam)
        {
            if (!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(queryParam))
            {
                if (url.Contains("?"))
                {
                    return url + "&" + queryParam;
                }
                else
                {
                    return url + "?" + queryParam;
                }
            }
            else
            {
                return url;
            }
        }

        /// <summary>
        /// Example: url "p", bookmark "a b" and the tag enabled give "p#!a%20b". A null url or an
        /// empty bookmark returns url as given.
        /// </summary>
        private string AppendUrlBookmark(string url, string bookmark, bool appendGoogleCrawlerTag)
        {
            if ((url != null) && !string.IsNullOrEmpty(bookmark))
            {
                string output = url;
                output = output + URL_HASH_STRING;

                if (appendGoogleCrawlerTag)
                {
                    output += GOOGLE_CRAWLER_TAG;
                }

                output += WebLinkBuilder.EscapeDataString(bookmark);
                return output;
            }
            else
            {
                return url;
            }
        }

        public System.Uri AppendUriQuery(System.Uri uri, string query)
        {
            UriBuilder ub = new UriBuilder(uri);
            if (query != null && query.Length > 0)
            {
                // Query includes its leading "?", so length 1 means only "?" with nothing to keep.
                if (ub.Query != null && ub.Query.Length > 1)
                {
                    // Get rid of the '?'
                    ub.Query = ub.Query.Substring(1) + "&" + query;
                }
                else
                {
                    ub.Query = query;
                }
            }
            return ub.Uri;
        }

        /// <summary>
        /// An empty result for a null reference lets callers pass it straight to AppendUrlQuery,
        /// which then leaves the URL alone.
        /// </summary>
        public string BuildContentRefQueryParam(DCPReference contentRef)
        {
            if (contentRef != null)
            {
                return this.BuildQueryParam(UrlParamConstants.CONTENTREF_PARAM, contentRef.ToPathStringForm());
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// A null old reference always leads to appending. A null new reference gives an empty
        /// replacement, so the old parameter text is removed from the page.
        /// </summary>
        public string ReplaceContentRefQueryUrl(string page, DCPReference oldCcontentRef, DCPReference newContentRef)
        {
            string paramToReplace = this.BuildContentRefQueryParam(oldCcontentRef);
            string replacingParam = this.BuildContentRefQueryParam(newContentRef);
            
            // Replaces every occurrence of the old param text, not just the last one; if absent,
            // the new one is appended.
            if (!string.IsNullOrEmpty(paramToReplace) && page.LastIndexOf(paramToReplace) >= 0)
            {
                return page.Replace(paramToReplace, replacingParam);
            }
            else
            {
                return this.AppendUrlQuery(page, replacingParam);
            }
        }

        /// <summary>
        /// Example: "pool" with "a&amp;b" gives "pool=a%26b". An empty name or value gives "", so
        /// no "=" pair is produced.
        /// </summary>
        public string BuildQueryParam(string param, string paramValue)
        {
            if (!string.IsNullOrEmpty(param) && !string.IsNullOrEmpty(paramValue))
            {
                // The value is escaped here but the name is not, so names must already be
                // URL-safe.
                return (param + "=" + EscapeDataString(paramValue));
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region build web site URL's for different web pages

        public string HomeUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.Home); }
        }

        public string SignUpUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.SignUp); }
        }

        protected string ChannelHomeUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.ChannelHome); }
        }

        public string VideosUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.Videos); }
        }

        protected string PlayerUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.Player); }
        }

        protected string LoginUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.Login); }
        }

        public string EmbedPreviewUrl
        {
            get { return this.BuildServerAndPageUrl(WebPageEnum.EmbedPreview); }
        }

        public string BuildLoginUrl(string redirectUrl)
        {
            return this.BuildLoginUrl(LoginMessageType.NO_MESSAGE, redirectUrl);
        }

        /// <summary>
        /// Example: ACCESS_DENIED has the value 4, so it is sent as "4". NO_MESSAGE adds no
        /// parameter, and the redirect, if any, is appended last.
        /// </summary>
        public string BuildLoginUrl(LoginMessageType messageType, string redirectAfterLoginUrl)
        {
            string output = LoginUrl;
            if (messageType != LoginMessageType.NO_MESSAGE)
            {
                output = this.AppendUrlQuery(output, this.BuildQueryParam(UrlParamConstants.LOGIN_MESSAGE_PARAM, ((int)messageType).ToString()));
            }

            return this.AppendRedirectUrl(output, redirectAfterLoginUrl);
        }

        /// <summary>
        /// The redirect is escaped here and again inside BuildQueryParam, so a "/" in it becomes
        /// "%2F" and then "%252F".
        /// </summary>
        public string AppendRedirectUrl(string url, string redirectUrl)
        {
            string output = url;
            if (!string.IsNullOrEmpty(redirectUrl))
            {
                // Note that the target web site is the same, so we escape it differently from  
                //  the rest of the stuff like email addresses that may be sent to another site
                string escapedRedirectUrl = EscapeDataString(redirectUrl);
                output = this.AppendUrlQuery(output, this.BuildQueryParam(UrlParamConstants.LOGIN_REDIRECT_PARAM, escapedRedirectUrl));
            }

            return output;
        }

        #endregion // build web site URL's for different web pages

        #region Printable version
        /// <summary>
        /// Example: a reference with pool 3, collection 0 and match 7 gets the bare print page,
        /// because collection is zero.
        /// </summary>
        public string BuildPrintUrl(DCPReference contentRef)
        {
            string output = this.BuildServerAndPageUrl(WebPageEnum.Print);
            // A content ref is added only when pool, collection and match ids are all nonzero;
            // otherwise the bare print page is returned.
            if ((contentRef != null) && (contentRef.PoolId != 0) && (contentRef.CollectionId != 0) && (contentRef.MatchId != 0))
            {
                output = this.AppendContentRefQueryUrl(output, contentRef);
            }

            return output;
        }
        #endregion // Printable version

        #region deprecated functions

        /// <summary>
        /// Virtual, so subclasses can change how BuildUrl and BuildPresenterUrl attach the
        /// reference. A null reference returns the page URL as passed.
        /// </summary>
        protected virtual string BuildPageUrl(string fullPageUrl, DCPReference dcpReference)
        {

            if (dcpReference != null)
            {
                return this.AppendUrlQuery(fullPageUrl, this.BuildContentRefQueryParam(dcpReference));
            }
            else
            {
                return fullPageUrl;
            }
        }

        [Obsolete("Use PermaLinkBuilder.BuildPermaLink(Renmevik.Library.Base.DCPReference contentRef) instead")]
        public string BuildUrl(DCPReference dcpReference)
        {
            // Chooses the presenter when either the match or the collection id is nonzero. A
            // reference with both zero points to the channel home page carrying the reference, and
            // a null reference gives the home page.
            if (dcpReference != null)
            {
                if ((dcpReference.MatchId != 0) || (dcpReference.CollectionId != 0))
                {
                    return this.BuildPresenterUrl(dcpReference);
                }
                else
                {
                    return this.BuildPageUrl(this.ChannelHomeUrl, dcpReference);
                }
            }

            return this.HomeUrl;
        }

        [Obsolete("Use PermaLinkBuilder.BuildPermaLink(Renmevik.Library.Base.DCPReference contentRef) instead")]
        public string BuildPresenterUrl(DCPReference dcpReference)
        {
            return this.BuildPresenterUrl(dcpReference, false);
        }

        /// <summary>
        /// Example: pool 3, collection 5, match 0 gives the videos page with the content ref, and
        /// the collection-context flag is ignored. A nonzero collection with pool 0 still falls
        /// back to home.
        /// </summary>
        public string BuildPresenterUrl(DCPReference dcpReference, bool collectionContext)
        {
            if (dcpReference != null && dcpReference.PoolId != 0)
            {
                // A nonzero match id selects the player page, otherwise the videos page; a zero
                // pool id falls back to home.
                string pageUrl = (dcpReference.MatchId != 0) ? PlayerUrl : VideosUrl;
                string output = this.BuildPageUrl(pageUrl, dcpReference);
                
                // only add this if matchId != 0
                if (collectionContext && dcpReference.MatchId != 0)
                {
                    output = this.AppendUrlQuery(output, this.BuildQueryParam(UrlParamConstants.COLLECTION_CONTEXT_PARAM, UrlParamConstants.COLLECTION_CONTEXT_ENABLER.ToString()));
                }

                return output;
            }
            else
            {
                return this.HomeUrl;
            }
        }

        #endregion deprecated functions

        #region application context support

        /// <summary>
        /// The context's serialized text becomes the escaped bookmark after "#", with "!" inserted
        /// when the crawler-tag constant is enabled. A null context, or one that serializes to an
        /// empty string, leaves the URL unchanged.
        /// </summary>
        public string AppendApplicationContextBookmark(string url, IApplicationContext applicationContext)
        {
            if (applicationContext != null)
            {
                return this.AppendUrlBookmark(url, applicationContext.Serialize(), UrlParamConstants.ENABLE_GOOGLE_CRAWLER_TAG);
            }
            else
            {
                return url;
            }
        }

        #endregion // application context


        #region SignupAPI

        /// <summary>
        /// Width and height are written as given; no range check is made.
        /// </summary>
        public string BuildEmbedPreviewUrl(string embedCodeIdentifier, int width, int height)
        {
            // The first parameter added gets "?" and the later ones get "&". An empty identifier
            // is skipped. Width and height always appear, because an int never formats as empty,
            // e.g. "-5" for a negative value.
            string output = EmbedPreviewUrl;
            output = this.AppendUrlQuery(output, this.BuildQueryParam(UrlParamConstants.EMBED_CODE_ID, embedCodeIdentifier));
            output = this.AppendUrlQuery(output, this.BuildQueryParam(UrlParamConstants.EMBED_CODE_WIDTH, width.ToString()));
            output = this.AppendUrlQuery(output, this.BuildQueryParam(UrlParamConstants.EMBED_CODE_HEIGHT, height.ToString()));

            return output;
        }

        #endregion // SignupAPI

        /// <summary>
        /// Percent-encodes every character outside the unreserved set, e.g. space as "%20" and
        /// "&amp;" as "%26". A null argument makes Uri.EscapeDataString throw, so callers here
        /// check for empty input first.
        /// </summary>
        public static string EscapeDataString(string s)
        {
            // URL Escape the string
            string output = System.Uri.EscapeDataString(s);

            return output;
        }
    }
}
