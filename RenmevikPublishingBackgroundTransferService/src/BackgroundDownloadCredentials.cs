using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// A user name and password sent as basic authentication with each download request; none
    /// when the credential is null.
    /// </summary>
    public class BackgroundDownloadCredentials : IBackgroundTransferCredentials
    {
        public BackgroundDownloadCredentials(NetworkCredential credential)
        {
            m_credential = credential;
        }

        public void Apply(HttpRequestMessage request)
        {
            if (m_credential == null)
                return;
            string pair = m_credential.UserName + ":" + m_credential.Password;
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(pair)));
        }

        private readonly NetworkCredential m_credential;
    }
}
