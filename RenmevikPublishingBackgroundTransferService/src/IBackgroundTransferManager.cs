using System;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// Creates transfer jobs grouped in sessions and runs them, one after the other, on a thread of
    /// its own once their session is started.
    /// </summary>
    public interface IBackgroundTransferManager
    {
        IBackgroundTransferJob CreateJobInSession(Guid sessionId);
        IJobSession GetJobsInSession(Guid sessionId);
        void StartSession(Guid sessionId);
        void ClearSession(Guid sessionId);
    }
}
