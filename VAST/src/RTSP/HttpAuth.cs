/*
 * Builds and checks HTTP Basic and Digest credentials for RTSP requests. A client instance is made
 * from the server's challenge. It keeps the realm, nonce, opaque and qop so that each
 * GetClientHeader call can answer, counting the requests made under that nonce. A server instance
 * holds a realm and nonce, sends them with GetServerHeader, and checks each request with
 * Authenticate against a list of users and passwords. Both sides compute hashes with md5 and read
 * header parameters with parseParameters.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace VAST.RTSP
{
    /// <summary>
    /// HTTP authentication for RTSP (RFC 2617): the client answers a Basic or Digest challenge,
    /// the server issues a Digest challenge and checks the answers.
    /// </summary>
    internal class HttpAuth
    {
        private string scheme;
        private string realm;
        private string nonce;
        private string opaque;
        private string qop;
        private string user;
        private string password;
        /// <summary>
        /// Counts the requests answered under the current nonce, and is sent as nc when qop is
        /// used.
        /// </summary>
        private int nonceCount = 0;

        /// <summary>
        /// Client side: from a WWW-Authenticate challenge. Throws for an unsupported scheme.
        /// </summary>
        public HttpAuth(string wwwAuthenticate, string user, string password)
        {
            this.user = user;
            this.password = password;

            string text = wwwAuthenticate.Trim();
            int space = text.IndexOf(' ');
            // The scheme is compared in lower case, so Digest and DIGEST both match.
            scheme = (space < 0 ? text : text.Substring(0, space)).ToLowerInvariant();
            var pars = parseParameters(space < 0 ? "" : text.Substring(space + 1));

            if (scheme == "digest")
            {
                string algorithm;
                // A missing algorithm means MD5, and any other algorithm is refused.
                if (pars.TryGetValue("algorithm", out algorithm) && !algorithm.Equals("MD5", StringComparison.OrdinalIgnoreCase))
                {
                    throw new NotSupportedException("Digest algorithm " + algorithm);
                }
                if (!pars.TryGetValue("nonce", out nonce))
                {
                    throw new FormatException("Digest challenge without nonce");
                }
                pars.TryGetValue("realm", out realm);
                pars.TryGetValue("opaque", out opaque);
                string stale;
                IsStale = pars.TryGetValue("stale", out stale) && stale.Equals("true", StringComparison.OrdinalIgnoreCase);
                string qopOptions;
                // qop is a comma list of which only auth is used, so a challenge offering only
                // auth-int is answered without qop.
                if (pars.TryGetValue("qop", out qopOptions) && Array.Exists(qopOptions.Split(','), q => q.Trim() == "auth"))
                {
                    qop = "auth";
                }
            }
            else if (scheme == "basic")
            {
                pars.TryGetValue("realm", out realm);
            }
            else
            {
                throw new NotSupportedException("Authentication scheme " + scheme);
            }
        }

        /// <summary>
        /// Server side: a Digest challenge for the realm with the given nonce.
        /// </summary>
        public HttpAuth(string realm, string nonce)
        {
            // This challenge offers no qop or opaque, yet Authenticate still accepts an answer in
            // the qop form.
            scheme = "digest";
            this.realm = realm;
            this.nonce = nonce;
        }

        /// <summary>
        /// The challenge said the nonce was stale (the credentials were right).
        /// </summary>
        public bool IsStale { get; private set; }

        /// <summary>
        /// The Authorization header value for a request.
        /// </summary>
        public string GetClientHeader(string method, string uri)
        {
            if (scheme == "basic")
            {
                // Basic sends user:password as UTF-8 in base64 with every request.
                return "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
            }

            // HA1 and HA2 as in RFC 2617, both as lowercase hex.
            string ha1 = md5(user + ":" + realm + ":" + password);
            string ha2 = md5(method + ":" + uri);
            var sb = new StringBuilder();
            sb.AppendFormat("Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\"", user, realm, nonce, uri);
            if (qop != null)
            {
                // Counts up with each request and is written as 8 hex digits, so the first request
                // sends 00000001.
                string nc = (++nonceCount).ToString("x8");
                // A fresh 16-digit hex client nonce for each request.
                string cnonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
                sb.AppendFormat(", qop={0}, nc={1}, cnonce=\"{2}\", response=\"{3}\"", qop, nc, cnonce,
                    md5(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2));
            }
            else
            {
                // Without qop, the response is MD5 of HA1:nonce:HA2.
                sb.AppendFormat(", response=\"{0}\"", md5(ha1 + ":" + nonce + ":" + ha2));
            }
            if (opaque != null)
            {
                // Opaque is echoed back unchanged.
                sb.AppendFormat(", opaque=\"{0}\"", opaque);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The WWW-Authenticate header value of the server's challenge.
        /// </summary>
        public string GetServerHeader()
        {
            return string.Format("Digest realm=\"{0}\", nonce=\"{1}\"", realm, nonce);
        }

        /// <summary>
        /// Checks a request's Authorization header against the users and passwords given.
        /// Returns 200 when it is right, 401 when it is not, 400 when it cannot be read.
        /// </summary>
        public int Authenticate(string method, string uri, string authorization, SortedList<string, string> credentials)
        {
            string text = authorization.Trim();
            int space = text.IndexOf(' ');
            // Only Digest is accepted. A Basic header, or one with no parameter part, gives 400.
            if (space < 0 || !text.Substring(0, space).Equals("digest", StringComparison.OrdinalIgnoreCase))
            {
                return 400;
            }
            var pars = parseParameters(text.Substring(space + 1));
            string username, response, requestNonce, requestUri;
            if (!pars.TryGetValue("username", out username) || !pars.TryGetValue("response", out response) ||
                !pars.TryGetValue("nonce", out requestNonce))
            {
                return 400;
            }
            // An answer to any other nonce is refused with 401 before any hashing.
            if (requestNonce != nonce)
            {
                return 401;
            }
            // The uri from the header goes into HA2, and the request uri is used only when the
            // header has none.
            if (!pars.TryGetValue("uri", out requestUri))
            {
                requestUri = uri;
            }

            string userPassword;
            // Unknown users and a null list both give 401.
            if (credentials == null || !credentials.TryGetValue(username, out userPassword))
            {
                return 401;
            }

            string ha1 = md5(username + ":" + realm + ":" + userPassword);
            string ha2 = md5(method + ":" + requestUri);
            string requestQop, nc, cnonce;
            // The qop form is used only when qop, nc and cnonce are all present; otherwise the
            // plain form is used.
            string expected = pars.TryGetValue("qop", out requestQop) && pars.TryGetValue("nc", out nc) && pars.TryGetValue("cnonce", out cnonce) ?
                md5(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + requestQop + ":" + ha2) :
                md5(ha1 + ":" + nonce + ":" + ha2);
            // The hex digests are compared ignoring case.
            return expected.Equals(response, StringComparison.OrdinalIgnoreCase) ? 200 : 401;
        }

        private static string md5(string text)
        {
            // Lowercase hex of the UTF-8 bytes, always 32 characters.
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        /// <summary>
        /// Reads name=value and name="value" pairs separated by commas.
        /// </summary>
        private static Dictionary<string, string> parseParameters(string text)
        {
            // Names match regardless of case, and a repeated name keeps the last value.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int i = 0;
            while (i < text.Length)
            {
                int eq = text.IndexOf('=', i);
                if (eq < 0)
                {
                    break;
                }
                // Drops the separating comma and any spaces left before the name.
                string name = text.Substring(i, eq - i).Trim().TrimStart(',').Trim();
                string value;
                i = eq + 1;
                // A quoted value runs to the next quote and may contain commas, so realm="RTSP,
                // Server" gives RTSP, Server.
                if (i < text.Length && text[i] == '"')
                {
                    int close = text.IndexOf('"', i + 1);
                    if (close < 0)
                    {
                        // An unclosed quote takes the rest of the text.
                        close = text.Length;
                    }
                    value = text.Substring(i + 1, close - i - 1);
                    i = close + 1;
                }
                else
                {
                    int comma = text.IndexOf(',', i);
                    if (comma < 0)
                    {
                        comma = text.Length;
                    }
                    // An unquoted value ends at the next comma, so stale=FALSE, gives FALSE.
                    value = text.Substring(i, comma - i).Trim();
                    i = comma;
                }
                // Moves to just after the next comma. Math.Min matters after an unclosed quote,
                // where i is one past the end and IndexOf would throw.
                int next = text.IndexOf(',', Math.Min(i, text.Length));
                i = next < 0 ? text.Length : next + 1;
                result[name] = value;
            }
            return result;
        }
    }
}
