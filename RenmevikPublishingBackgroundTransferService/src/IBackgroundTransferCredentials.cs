using System.Net.Http;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// What a transfer request carries to be let through by the server.
    /// </summary>
    public interface IBackgroundTransferCredentials
    {
        void Apply(HttpRequestMessage request);
    }
}
