/*
 * Fills the credentials hook that a job applies to each request it sends. This implementation adds
 * the token under the X-Security-Token header.
 */
using System.Net.Http;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// The session's security token, sent with each upload request.
    /// </summary>
    public class BackgroundUploadCredentials : IBackgroundTransferCredentials
    {
        public const string SecurityTokenHeader = "X-Security-Token";

        public BackgroundUploadCredentials(string securityToken)
        {
            m_securityToken = securityToken;
        }

        public void Apply(HttpRequestMessage request)
        {
            // A null or empty token adds no header at all rather than a blank value.
            if (!string.IsNullOrEmpty(m_securityToken))
                request.Headers.Add(SecurityTokenHeader, m_securityToken);
        }

        private readonly string m_securityToken;
    }
}
