using System.Collections.Generic;

namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// The conversion jobs created under one session id, in creation order.
    /// </summary>
    public interface IConversionJobSession : IReadOnlyList<IMediaConversionJob>
    {
        /// <summary>The mean progress of the jobs; 1 when there is none.</summary>
        double SessionProgress { get; }
    }
}
