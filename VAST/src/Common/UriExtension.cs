using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace VAST.Common
{
    /// <summary>
    /// Collection of extensions for Uri's.
    /// </summary>
    public static class UriExtension
    {
        /// <summary>
        /// Parse the query into a sorted list of name value pairs. All paramater
        /// names are case sensitive.
        /// </summary>
        /// <param name="uri">Uri.</param>
        /// <returns>Sorted list of name value pairs.</returns>
        public static SortedList<string, string> ParseQuery(this Uri uri)
        {
            // Keys use the default ordinal comparer, so "Id" and "id" are kept as two separate
            // entries.
            SortedList<string, string> values = new SortedList<string, string>();

            if (!string.IsNullOrEmpty(uri.Query))
            {
                if (uri.Query.Length > 1)
                {
                    // Query always starts with '?', which is skipped; a query of just "?" has
                    // length 1 and yields an empty list.
                    string[] vars = uri.Query.Substring(1).Split('&');

                    foreach (string var in vars)
                    {
                        string name  = string.Empty;
                        string value = string.Empty;

                        // Split on the first '=' only, so "a=b=c" keeps "b=c" as the value.
                        string[] split = var.Split(new char[] { '=' }, 2);

                        if (split.Length >= 2)
                        {
                            name  = split[0];
                            value = split[1];
                        }
                        else if (split.Length == 1)
                        {
                            // A name with no '=' is stored with an empty value, and an empty
                            // segment such as from "&&" is stored under the empty name.
                            name = split[0];
                        }

                        // Shouldn't happen, but only keep the first parameter with a given name
                        if (!values.ContainsKey(name))
                        {
                            values.Add(name, value);
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Parse the query into a sorted list of name value pairs. The sort is
        /// case insenstive.
        /// </summary>
        /// <param name="uri">Uri.</param>
        /// <returns>Sorted list of name value pairs.</returns>
        public static SortedList<string, string> ParseQueryLower(this Uri uri)
        {
            // Names are lowered before insertion, so duplicates that differ only in case collapse
            // to the first one seen.
            SortedList<string, string> values = new SortedList<string, string>();

            if (!string.IsNullOrEmpty(uri.Query))
            {
                if (uri.Query.Length > 1)
                {
                    string[] vars = uri.Query.Substring(1).Split('&');

                    foreach (string var in vars)
                    {
                        string name = string.Empty;
                        string value = string.Empty;

                        string[] split = var.Split(new char[] { '=' }, 2);

                        if (split.Length >= 2)
                        {
                            // ToLower uses the current culture, so the stored key can depend on
                            // the thread's culture.
                            name = split[0].ToLower();
                            value = split[1];
                        }
                        else if (split.Length == 1)
                        {
                            name = split[0].ToLower();
                        }
                        
                        // Shouldn't happen, but only keep the first parameter with a given name
                        if (!values.ContainsKey(name))
                        {
                            values.Add(name, value);
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Try to match a name in the query, case insenstive.
        /// </summary>
        /// <param name="uri">Uri.</param>
        /// <param name="parameterName">Parameter name to match, case insenstive.</param>
        /// <param name="parameterValue">Parameter value of the matched name.</param>
        /// <returns>True if a match is found, otherwise false.</returns>
        public static bool TryGetQueryParameter(this Uri uri, string parameterName, out string parameterValue)
        {
            if (!string.IsNullOrEmpty(uri.Query))
            {
                if (uri.Query.Length > 1)
                {
                    // Scans in query order and stops at the first match; later parameters with the
                    // same name are ignored.
                    string[] vars = uri.Query.Substring(1).Split('&');

                    foreach (string var in vars)
                    {
                        string name = string.Empty;
                        string value = string.Empty;

                        string[] split = var.Split(new char[] { '=' }, 2);

                        if (split.Length >= 2)
                        {
                            name = split[0].ToLower();
                            value = split[1];
                        }
                        else if (split.Length == 1)
                        {
                            name = split[0].ToLower();
                        }

                        // Value is returned exactly as it appears in the query, without
                        // unescaping.
                        if (name.Equals(parameterName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            parameterValue = value;
                            return true;
                        }
                    }
                }
            }

            // Null, not empty, signals no match; an empty value still returns true with an empty
            // string.
            parameterValue = null;
            return false;
        }

        /// <summary>
        /// Remove a paramater from a Uri, case insenstive.
        /// </summary>
        /// <param name="uri">Uri.</param>
        /// <param name="parNameToRemove">Parameter name to remove, caes insenstive.</param>
        /// <returns>Uri with the paramater removed, of the Uri if no match criteria was matched.</returns>
        public static Uri RemoveQueryParameter(this Uri uri, string parNameToRemove)
        {
            if (!string.IsNullOrEmpty(uri.Query))
            {
                if (uri.Query.Length > 1)
                {
                    // Kept parameters are rebuilt from a sorted list, so the new query is ordered
                    // by name, not by original order.
                    SortedList<string, string> keepValues = new SortedList<string, string>();

                    string[] vars = uri.Query.Substring(1).Split('&');

                    foreach (string var in vars)
                    {
                        string name = string.Empty;
                        string value = string.Empty;

                        string[] split = var.Split(new char[] { '=' }, 2);

                        if (split.Length >= 2)
                        {
                            name = split[0];
                            value = split[1];
                        }
                        else if (split.Length == 1)
                        {
                            name = split[0];
                        }

                        // Every occurrence of the name is dropped, compared in the current culture
                        // ignoring case.
                        if (!name.Equals(parNameToRemove, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Shouldn't happen, but only keep the first parameter with a given name
                            if (!keepValues.ContainsKey(name))
                            {
                                keepValues.Add(name, value);
                            }
                        }
                    }

                    StringBuilder sb = new StringBuilder();

                    // ToString returns the unescaped form, so the rebuilt Uri is parsed from
                    // unescaped text.
                    string newUriStr = uri.ToString();
                    int queryIndex = newUriStr.IndexOf('?');

                    // Build up the base Uri and the parameters of the query
                    sb.Append(newUriStr.Substring(0, queryIndex));

                    if (keepValues.Count > 0)
                    {
                        sb.Append("?");
                    }

                    bool bFirst = true;

                    foreach (KeyValuePair<string, string> keyValuePair in keepValues)
                    {
                        if (bFirst)
                        {
                            bFirst = false;
                        }
                        else
                        {
                            sb.Append('&');
                        }

                        if (string.IsNullOrEmpty(keyValuePair.Value))
                        {
                            // The key is used as a format string, so a '{' or '}' in a name or
                            // value makes AppendFormat throw FormatException.
                            sb.AppendFormat(keyValuePair.Key);
                        }
                        else
                        {
                            sb.AppendFormat(keyValuePair.Key + "=" + keyValuePair.Value);
                        }
                    }

                    return new Uri(sb.ToString());
                }
            }

            // Uris with no query, or only "?", come back as the same instance.
            return uri;
        }

        /// <summary>
        /// Returns a string representation of the Uri with the credentials
        /// removed.
        /// </summary>
        /// <param name="uri">Uri.</param>
        /// <returns>String of the Uri without credentials.</returns>
        /// <summary>
        /// The stream control part of an RTSP URI: its last path segment when that names a
        /// stream, e.g. "trackID=1" in rtsp://host/live/trackID=1; empty for an aggregate URI.
        /// </summary>
        public static string StreamControl(this Uri uri)
        {
            string last = uri.Segments.Length > 0 ? Uri.UnescapeDataString(uri.Segments[uri.Segments.Length - 1]).TrimEnd('/') : string.Empty;
            return last.Contains("=") ? last : string.Empty;
        }

        public static string ToStringWithoutCredentials(this Uri uri)
        {
            if (string.IsNullOrEmpty(uri.UserInfo))
                return uri.ToString();

            StringBuilder builder = new StringBuilder();

            // Only scheme, host, port and path with query are copied, so userinfo and fragment are
            // dropped.
            builder.AppendFormat(uri.Scheme + "://" + uri.Host);

            if (uri.Port > 0)
            {
                builder.AppendFormat(":{0}", uri.Port);
            }

            builder.AppendFormat("{0}", uri.PathAndQuery);

            return builder.ToString();
        }

        /// <summary>
        /// Returns the Uri, with the credentials removed.
        /// </summary>
        /// <param name="uri">Uri.</param>
        /// <returns>Uri with the credentials removed.</returns>
        public static Uri RemoveCredentials(this Uri uri)
        {
            if (string.IsNullOrEmpty(uri.UserInfo))
                return uri;

            StringBuilder builder = new StringBuilder();

            builder.AppendFormat(uri.Scheme + "://" + uri.Host);

            if (uri.Port > 0)
            {
                builder.AppendFormat(":{0}", uri.Port);
            }

            builder.AppendFormat("{0}", uri.PathAndQuery);

            return new Uri(builder.ToString());
        }

        /// <summary>
        /// Null in gives null out instead of the ArgumentNullException Uri.EscapeDataString would
        /// throw.
        /// </summary>
        public static string EscapeUri(string uri)
        {
#pragma warning disable CA3012 // Review code for regex injection vulnerabilities
            if (uri != null)
                return Uri.EscapeDataString(uri);
#pragma warning restore CA3012 // Review code for regex injection vulnerabilities

            return null;
        }

        public static string UnescapeUri(string uri)
        {
#pragma warning disable CA3012 // Review code for regex injection vulnerabilities
            if (uri != null)
                return Uri.UnescapeDataString(uri);
#pragma warning restore CA3012 // Review code for regex injection vulnerabilities

            return null;
        }
    }
}
