namespace Renmevik.Publishing.MediaGenerationService
{
    #region Using directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Interface for a collection of media generation jobs grouped under a common session identified by a session Id
    /// </summary>
    public interface IMediaGenerationJobSession : IList<IMediaGenerationJob>
    {
        /// <summary>
        /// Progress of aggregated jobs
        /// </summary>
        double SessionProgress
        {
            // An empty session reports 1. Otherwise the value is the mean of the jobs' Progress
            // values.
            get;
        }
    }
}
