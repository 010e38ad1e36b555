/*
 * The jobs given at construction are copied, so jobs added to the session later are not counted.
 * SessionProgress averages Progress over the copied jobs. It counts as done each job that is no
 * longer alive and has moved past the Created and Ready states.
 */
using System.Collections.Generic;
using Renmevik.Library.Publishing;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// A snapshot of the jobs of one session; its progress is the mean of theirs (complete when
    /// empty).
    /// </summary>
    public class JobSession : List<IBackgroundTransferJob>, IJobSession
    {
        public JobSession(IEnumerable<IBackgroundTransferJob> jobs)
            : base(jobs)
        {
        }

        public JobProgress SessionProgress
        {
            get
            {
                // An empty session reports complete: progress 1, with 0 of 0 done.
                if (Count == 0)
                    return new JobProgress(1, 0, 0);
                double progress = 0;
                int done = 0;
                foreach (IBackgroundTransferJob job in this)
                {
                    progress += job.Progress;
                    if (!job.IsAlive && job.State != Renmevik.Common.BackgroundWorkerState.Created && job.State != Renmevik.Common.BackgroundWorkerState.Ready)
                        done++;
                }
                // Example: jobs at 1, 0.5 and 0 give 0.5. A job that stopped below 1 still counts
                // as done once its state is past Ready.
                return new JobProgress(progress / Count, done, Count);
            }
        }
    }
}
