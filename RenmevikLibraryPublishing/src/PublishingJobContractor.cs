using System;
using System.Collections.Generic;

using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// A publishing job made of sub-jobs (its contractors), booked when it runs and run one after
    /// the other on its thread; the first one that fails fails the job with its error.
    /// </summary>
    public abstract class PublishingJobContractor : PublishingJobImp, IPublishingJobContractor
    {
        #region IPublishingJobContractor Members

        public int NbrOfContractors
        {
            get { return m_subContractors.Count; }
        }

        public int CurrentContractor
        {
            get { return m_currentContractor; }
        }

        public double CurrentContractorProgress
        {
            get
            {
                int current = m_currentContractor;
                return current < m_subContractors.Count ? m_subContractors[current].Progress : 0;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Each contractor's weight is its WorkLoad (1 unless set).
        /// </summary>
        public override double Progress
        {
            get
            {
                if (State == BackgroundWorkerState.Completed)
                    return 1;
                double total = 0, done = 0;
                for (int i = 0; i < m_subContractors.Count; i++)
                {
                    float load = (m_subContractors[i] as PublishingJobImp)?.WorkLoad ?? 1F;
                    total += load;
                    done += load * m_subContractors[i].Progress;
                }
                return total > 0 ? done / total : 0;
            }
        }

        protected override void DoWorkInternal()
        {
            BookSubContractors();
            for (m_currentContractor = 0; m_currentContractor < m_subContractors.Count; m_currentContractor++)
            {
                CheckUserRequest();
                IPublishingJob job = m_subContractors[m_currentContractor];
                if (job.Logger == null)
                    job.Logger = Logger;
                job.BackgroundWorkModified += OnSubContractorModified;
                try
                {
                    job.Run();
                }
                finally
                {
                    job.BackgroundWorkModified -= OnSubContractorModified;
                }
                if (job.State == BackgroundWorkerState.Completed)
                {
                    OnSubcontractedJobCompleted(job);
                    continue;
                }
                if (job.State == BackgroundWorkerState.Cancelled)
                    CheckUserRequest();
                OnSubcontractedJobFailed(job);
                throw job.Error ?? new Exception(string.Format("{0}: sub-job {1} ended as {2}", GetType().Name, job.GetType().Name, job.State));
            }
        }

        /// <summary>
        /// The running sub-job is cancelled too, so the job stops without waiting for its end.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            int current = m_currentContractor;
            if (current < m_subContractors.Count)
                m_subContractors[current].Cancel();
        }

        public override void Clear(bool nuke)
        {
            foreach (IPublishingJob job in m_subContractors)
                job.Clear(nuke);
            base.Clear(nuke);
        }

        #endregion

        #region Sub-contractors

        /// <summary>
        /// Creates the sub-jobs of a run, through AddSubContractor, in the order they run.
        /// </summary>
        protected abstract void BookSubContractors();

        protected virtual void ReleaseSubContractors()
        {
            m_subContractors.Clear();
            m_currentContractor = 0;
        }

        protected void AddSubContractor(IPublishingJob job)
        {
            m_subContractors.Add(job);
        }

        protected virtual void OnSubcontractedJobCompleted(IBackgroundWorker job)
        {
        }

        protected virtual void OnSubcontractedJobFailed(IBackgroundWorker job)
        {
            LogError(string.Format("Sub-job {0} failed", job.GetType().Name), job.Error);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// A sub-job's progress is the job's: its Progress is told changed (through the setter,
        /// which raises the change; the getter stays the weighted sum).
        /// </summary>
        private void OnSubContractorModified(IBackgroundWorker job, string propertyName)
        {
            if (propertyName == "Progress")
                base.Progress = Progress;
        }

        #endregion

        #region Fields

        private readonly List<IPublishingJob> m_subContractors = new List<IPublishingJob>();
        private volatile int m_currentContractor;

        #endregion
    }
}
