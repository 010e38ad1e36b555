// Stand-in for an outside OpenID Connect sign-in service (the part Okta, Microsoft, Apple,
// OneLogin or Facebook play for the app): discovery document, signing keys, a plain sign-in page
// at the authorization endpoint (user name and password, posted back to it), the code flow with
// PKCE at the token endpoint, and the user info endpoint. Identity tokens are RS256 JWTs signed
// with a key made at start. Its users are set up with POST /admin/idp-users.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace BackEndServer
{
    public record IdpUserRequest(string Subject, string Email, string Password);

    public sealed class IdentityProvider
    {
        private record IdpUser(string Subject, string Email, string Password);
        private record PendingCode(string Subject, string ClientId, string RedirectUri, string Nonce, string CodeChallenge, DateTime ExpiresUtc);

        public IdentityProvider(Func<string> baseUrl)
        {
            m_baseUrl = baseUrl;
        }

        /// <summary>The provider's issuer (its authority): "{server}oidc".</summary>
        public string Issuer
        {
            get { return m_baseUrl() + "oidc"; }
        }

        public void Map(WebApplication app)
        {
            app.MapGet("/oidc/.well-known/openid-configuration", () => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = Issuer,
                ["authorization_endpoint"] = Issuer + "/authorize",
                ["token_endpoint"] = Issuer + "/token",
                ["userinfo_endpoint"] = Issuer + "/userinfo",
                ["end_session_endpoint"] = Issuer + "/logout",
                ["jwks_uri"] = Issuer + "/jwks",
                ["response_types_supported"] = new[] { "code" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                ["scopes_supported"] = new[] { "openid", "profile", "email" },
                ["token_endpoint_auth_methods_supported"] = new[] { "none", "client_secret_post" },
                ["code_challenge_methods_supported"] = new[] { "S256" },
            }));
            app.MapGet("/oidc/jwks", () =>
            {
                RSAParameters key = m_key.ExportParameters(false);
                return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = KeyId, n = Base64Url(key.Modulus), e = Base64Url(key.Exponent) } } });
            });
            // The sign-in page: a form that posts the user's name and password back to this address.
            app.MapGet("/oidc/authorize", (HttpRequest request) => Results.Content(
                "<html><body><form method=\"post\" action=\"" + WebUtility.HtmlEncode(request.Path + request.QueryString) + "\">" +
                "<input name=\"username\"/><input name=\"password\" type=\"password\"/><button type=\"submit\">Sign in</button></form></body></html>", "text/html"));
            app.MapPost("/oidc/authorize", (HttpRequest request) => Authorize(request));
            app.MapPost("/oidc/token", (HttpRequest request) => Token(request));
            app.MapGet("/oidc/userinfo", (HttpRequest request) =>
            {
                string header = request.Headers.Authorization.ToString();
                IdpUser user;
                lock (m_lock)
                    user = header.StartsWith("Bearer ") && m_accessTokens.TryGetValue(header.Substring(7), out string subject) ? m_users[subject] : null;
                return user == null ? Results.StatusCode(401) : Results.Json(new { sub = user.Subject, email = user.Email });
            });
            app.MapPost("/admin/idp-users", (IdpUserRequest r) =>
            {
                lock (m_lock)
                    m_users[r.Subject] = new IdpUser(r.Subject, r.Email, r.Password);
                return Results.Json(new { Subject = r.Subject });
            });
        }

        private IResult Authorize(HttpRequest request)
        {
            IQueryCollection query = request.Query;
            IFormCollection form = request.Form;
            string redirectUri = query["redirect_uri"];
            // This stub accepts any client_id and redirect_uri without matching them to a
            // registered client, unlike a real provider, which refuses a redirect address not
            // registered for the client.
            if (query["response_type"] != "code" || string.IsNullOrEmpty(redirectUri) || string.IsNullOrEmpty(query["client_id"]))
                return Results.BadRequest("invalid_request");

            IdpUser user;
            lock (m_lock)
                user = m_users.Values.FirstOrDefault(u => u.Email == form["username"] && u.Password == form["password"]);
            var target = new StringBuilder(redirectUri).Append(redirectUri.Contains('?') ? '&' : '?');
            if (user == null)
                target.Append("error=access_denied");
            else
            {
                string code = NewToken();
                lock (m_lock)
                    m_codes[code] = new PendingCode(user.Subject, query["client_id"], redirectUri, query["nonce"], query["code_challenge"], DateTime.UtcNow.AddMinutes(5));
                target.Append("code=").Append(Uri.EscapeDataString(code));
            }
            target.Append("&state=").Append(Uri.EscapeDataString(query["state"].ToString()));
            return Results.Redirect(target.ToString());
        }

        private IResult Token(HttpRequest request)
        {
            IFormCollection form = request.Form;
            PendingCode pending;
            lock (m_lock)
            {
                // The client_secret that a client_secret_post request sends is never checked here,
                // unlike a real provider, which rejects a confidential client whose secret is
                // wrong.
                if (form["grant_type"] != "authorization_code" || !m_codes.TryGetValue(form["code"], out pending))
                    return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
                m_codes.Remove(form["code"]);
            }
            string verifier = form["code_verifier"];
            bool pkce = string.IsNullOrEmpty(pending.CodeChallenge)
                || (!string.IsNullOrEmpty(verifier) && Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) == pending.CodeChallenge);
            if (pending.ExpiresUtc < DateTime.UtcNow || pending.ClientId != form["client_id"] || pending.RedirectUri != form["redirect_uri"] || !pkce)
                return Results.Json(new { error = "invalid_grant" }, statusCode: 400);

            IdpUser user;
            string accessToken = NewToken();
            lock (m_lock)
            {
                user = m_users[pending.Subject];
                // Access tokens here never expire and last until the process ends, though
                // expires_in says 3600 seconds; a real provider's user info endpoint refuses an
                // expired token.
                m_accessTokens[accessToken] = user.Subject;
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var claims = new Dictionary<string, object>
            {
                ["iss"] = Issuer, ["aud"] = pending.ClientId, ["sub"] = user.Subject, ["email"] = user.Email,
                ["iat"] = now, ["nbf"] = now, ["exp"] = now + 3600,
            };
            if (!string.IsNullOrEmpty(pending.Nonce))
                claims["nonce"] = pending.Nonce;
            return Results.Json(new { access_token = accessToken, token_type = "Bearer", expires_in = 3600, id_token = SignJwt(claims) });
        }

        private string SignJwt(Dictionary<string, object> claims)
        {
            string header = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", kid = KeyId }));
            string payload = Base64Url(JsonSerializer.SerializeToUtf8Bytes(claims));
            byte[] signature = m_key.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return header + "." + payload + "." + Base64Url(signature);
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static string NewToken()
        {
            return Base64Url(RandomNumberGenerator.GetBytes(24));
        }

        private const string KeyId = "stand-in-key";
        private readonly Func<string> m_baseUrl;
        private readonly RSA m_key = RSA.Create(2048);
        private readonly object m_lock = new object();
        private readonly Dictionary<string, IdpUser> m_users = new Dictionary<string, IdpUser>();
        private readonly Dictionary<string, PendingCode> m_codes = new Dictionary<string, PendingCode>();
        private readonly Dictionary<string, string> m_accessTokens = new Dictionary<string, string>();
    }
}
