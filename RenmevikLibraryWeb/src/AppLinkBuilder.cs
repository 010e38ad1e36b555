/*
 * Builds and parses dcpl links that carry an app command, an optional user email in the user-info
 * part, and optional content-reference and access-id query parameters. AppLinkBuilder fixes the
 * host when it is created. BuildCommandLink then puts the scheme, the escaped email and the host
 * together with UriBuilder and passes that base to WebLinkBuilder, which adds the command path and
 * the query. AppLinkParser cuts the email out of the raw string before UriBuilder sees it and
 * checks the scheme. Its host, command, content reference, email and access id are computed again
 * on every read. The builder escapes the email so that its '@' becomes %40, which leaves a single
 * '@' for the parser to split on.
 */
using System;
using Renmevik.Library.Base;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Renmevik.Library.Web
{
    /// <summary>
    /// Encodes and decodes DCP application link scheme (e.g. dcpl://)
    /// dcpl://host/Download/?CR=&email=&aid=aa19bfa4-bc10-4d5a-8176-5ce699b3bf5b
    /// dcpl://host/AddVideosToArchive/Channel/?CR=1/4bf8329e-4fab-11e0-82be-5ce699b3bf5b&aid=aa19bfa4-bc10-4d5a-8176-5ce699b3bf5b
    /// CR – Content reference value
    /// email – the email address of the used used. Used to set/interpret UserName in an app link
    /// aid – used to identify a particular access rule, for “semi-private" access sharing scenarios
    /// </summary>
    public class AppLinkBuilder
    {
        public AppLinkBuilder(string hostName)
        {
            // Any non-empty host that contains none of the three listed substrings is replaced by
            // the fixed host below. Only those hosts, or a null or empty value, are kept as given:
            // for example "localhost:8080" is kept, while any other name becomes the fixed host.
            if (!string.IsNullOrEmpty(hostName) && !hostName.Contains("192.168.168") && !hostName.Contains("localhost") && !hostName.Contains("dcpdev")) // local host is exception for test
            {
                this.HostName = "www.videoportal.example";
            }
            else
            {
                this.HostName = hostName;
            }
        }

        public string HostName { get; private set; }

        /// <summary>
        /// The email address to set the UserName field in the app link scheme
        /// The caller of this method is responsible for determining the sharing mode
        /// </summary>
        public string UserEmail { get; set; }

        /// <summary>
        /// The access id used to identify the user's access when the channel privacy is Semi-Private
        /// </summary>
        public Guid? AccessId { get; set; }

        public string BuildCommandLink(AppLinkCommand command, DCPReference dcpReference)
        {
            UriBuilder bldr = new UriBuilder("dcpl", this.HostName, -1);
            if (!string.IsNullOrEmpty(this.UserEmail))
            {
                // Escaping turns the '@' in the email into %40, so AppLinkParser can treat the
                // last '@' as the user/host separator; AppLinkParser.UserEmail decodes it again.
                bldr.UserName = Uri.EscapeDataString(this.UserEmail);
            }

            string baseUriString = bldr.ToString();

            WebLinkBuilder b = new WebLinkBuilder(baseUriString);

            // The command is written as its enum member name, which AppLinkParser.Command later
            // parses back without regard to case.
            string commandString = Enum.GetName(typeof(AppLinkCommand), command);
            string output = b.BuildServerAndPageUrl(commandString);

            if (dcpReference != null)
            {
                output = b.AppendContentRefQueryUrl(output, dcpReference);
            }

            // An empty Guid counts as no access id. The aid parameter is added only for a
            // non-empty value, in Guid's default hyphenated form, which AppLinkParser.AccessId
            // reads back with Guid.TryParse.
            if (this.AccessId != null && this.AccessId.HasValue)
            {
                // this should be not empty guid
                if (this.AccessId.Value != Guid.Empty)
                {
                    output = b.AppendUrlQuery(output, b.BuildQueryParam(UrlParamConstants.ACCESSID_PARAM, this.AccessId.ToString()));
                }
            }

            return output;
        }
    }


    /// <summary>
    /// Parser for DCP App link scheme 
    /// </summary>
    public class AppLinkParser
    {
        public AppLinkParser(string fullAppLink)
        {
            // there may be username specified that is special
            string email = null;

            // we have to encode "@" as "%40" in the user name
            int indexOfSlash = fullAppLink.IndexOf('/');
            // The second '/' of the "//" after the scheme marks where a user-info part would
            // begin. With fewer than two slashes, indexOfSlash ends as -1 and no email is taken.
            if (indexOfSlash != -1)
            {
                // trim remaining "/" for dcpl://
                indexOfSlash = fullAppLink.IndexOf('/', indexOfSlash + 1);
            }

            int indexOfAtSemb = fullAppLink.LastIndexOf('@');
            if (indexOfSlash != -1 && indexOfAtSemb != -1 && indexOfSlash < indexOfAtSemb)
            {
                // remove the special part
                email = fullAppLink.Substring(indexOfSlash + 1, indexOfAtSemb - indexOfSlash - 1);
                fullAppLink = fullAppLink.Remove(indexOfSlash + 1, indexOfAtSemb - indexOfSlash);
            }

            try
            {
                // A UriBuilder parse failure is rethrown as ArgumentException with the original as
                // its inner exception, so callers handle a single exception type for bad input.
                this.m_uriBuilder = new UriBuilder(fullAppLink);
            }
            catch (Exception ex)
            {
                throw new ArgumentException("Invalid application link to parse", ex);
            }

            // A well-formed URI with any scheme other than dcpl is rejected; the email field is
            // set only after both checks pass.
            if (this.m_uriBuilder.Scheme != "dcpl")
            {
                throw new ArgumentException("Invalid application link to parse. The scheme in not valid.");
            }

            this.m_email = email;
        }

        public string HostName
        {
            get { return m_uriBuilder.Host; }
        }

        public AppLinkCommand? Command
        {
            get
            {
                // If the path begins with WebLinkBuilder.PATH_PREFIX, that prefix is stripped. The
                // rest must parse as an AppLinkCommand name, ignoring case, or the property
                // returns null; an empty path also gives null.
                string path = this.m_uriBuilder.Path;
                if (!string.IsNullOrEmpty(path))
                {
                    if (path.StartsWith(WebLinkBuilder.PATH_PREFIX))
                    {
                        path = path.Substring(WebLinkBuilder.PATH_PREFIX.Length);
                    }

                    // TryParse overwrites this starting value, and the result is returned only
                    // when parsing succeeds.
                    AppLinkCommand result = AppLinkCommand.Download;
                    if (Enum.TryParse<AppLinkCommand>(path, true, out result))
                    {
                        return result;
                    }
                }

                return null;
            }
        }

        public DCPReference DCPReferenceCommandArg
        {
            get
            {
                NameValueCollection qs = this.ParsedQueryString;
                string crStr = qs[UrlParamConstants.CONTENTREF_PARAM];
                // A missing or empty CR parameter gives null, and so does any exception thrown by
                // the DCPReference constructor; the value is passed on without unescaping.
                if (!string.IsNullOrEmpty(crStr))
                {
                    try
                    {
                        return new DCPReference(crStr);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                return null;
            }
        }

        public string UserEmail
        {
            get
            {
                string email = this.m_email;
                // Returns an empty string rather than null when no email was found; otherwise %40
                // and other escapes are decoded.
                if (string.IsNullOrEmpty(email))
                {
                    return string.Empty;
                }

                return Uri.UnescapeDataString(email);
            }
        }

        public Guid? AccessId
        {
            get
            {
                NameValueCollection qs = this.ParsedQueryString;
                string aidStr = qs[UrlParamConstants.ACCESSID_PARAM];

                // A missing, empty or unparseable aid value yields null instead of an error.
                if (!string.IsNullOrEmpty(aidStr))
                {
                    Guid accessId = Guid.Empty;
                    bool parseOk = Guid.TryParse(aidStr, out accessId);
                    if (parseOk)
                    {
                        return accessId;
                    }
                }

                return null;
            }
        }

        private NameValueCollection ParsedQueryString
        {
            get
            {
                // The query is split again on each read, so each property that uses it parses on
                // its own. For example, ?CR=1/abc&aid=x gives the keys CR and aid, and the leading
                // '?' is trimmed from the first key. Values are kept as written, not unescaped. A
                // repeated key is added twice, so the NameValueCollection indexer returns both
                // values joined by a comma.
                NameValueCollection result = new NameValueCollection();

                if (!string.IsNullOrEmpty(this.m_uriBuilder.Query))
                {
                    string[] items = this.m_uriBuilder.Query.Split('&');
                    foreach (string item in items)
                    {
                        string[] kvp = item.Split('=');
                        if (kvp.Length > 0)
                        {
                            string key = kvp[0].Trim('?', ' ');
                            // Only the text between the first and second '=' becomes the value; an
                            // item with no '=' gets an empty value.
                            string value = kvp.Length > 1 ? kvp[1].Trim() : string.Empty;
                            result.Add(key, value);
                        }
                    }
                }

                return result;
            }
        }

        private string m_email;
        private UriBuilder m_uriBuilder;
    }
}
