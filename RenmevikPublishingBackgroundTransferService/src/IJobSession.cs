using System.Collections.Generic;
using Renmevik.Library.Publishing;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// The transfer jobs created under one session id, in creation order.
    /// </summary>
    public interface IJobSession : IReadOnlyList<IBackgroundTransferJob>
    {
        JobProgress SessionProgress { get; }
    }
}
