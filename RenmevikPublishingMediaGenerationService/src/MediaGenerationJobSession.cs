namespace Renmevik.Publishing.MediaGenerationService
{
    using System.Collections.Generic;

    /// <summary>
	/// A list of jobs grouped together to form a session identified by a session Id
    /// </summary>
    public class MediaGenerationJobSession : List<IMediaGenerationJob>, IMediaGenerationJobSession
    {
        #region IMediaGenerationJobSession Members

        /// <summary>
        /// Progress of aggregated jobs
        /// </summary>
        public double SessionProgress
        {
            get
            {
                int nJobCount = 0;
                double jobProgress = 0;
                foreach (IMediaGenerationJob job in this)
                {
                    jobProgress += job.Progress;
                    nJobCount++;
                }

                // An empty session reports 1 (complete), so callers polling for completion stop
                // waiting, and the division below never divides by zero.
                if (nJobCount == 0)
                {
                    return 1;
                }

                // This is the plain mean of the job progress values; for example, jobs at 1, 0.5
                // and 0 give 0.5.
                return jobProgress / nJobCount;
            }
        }

        #endregion
    }
}
