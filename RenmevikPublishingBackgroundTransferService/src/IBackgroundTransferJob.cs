using Renmevik.Common;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// One file moved between the device and the back-end: Source is read and Target written. A
    /// job that fails on the network is tried again up to MaxAttemptsOnNetworkFault times,
    /// WaitRetryTimeOut milliseconds apart.
    /// </summary>
    public interface IBackgroundTransferJob : IBackgroundWorker
    {
        string Source { get; }
        string Target { get; }
        string Description { get; set; }
        IBackgroundTransferCredentials Credentials { get; set; }
        int MaxAttemptsOnNetworkFault { get; set; }

        void Assign(string source, string target);
    }
}
