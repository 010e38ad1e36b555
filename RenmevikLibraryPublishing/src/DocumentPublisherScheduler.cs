/*
 * Runs the publishing queue on one background thread that lives as long as the process. Callers
 * add jobs with SchedulePublishingFor after Initialize. Each job is kept both in m_jobs, the list
 * callers see, and in m_queue, the run order, and both are guarded by m_lock. The worker takes the
 * head of the queue and runs it outside the lock; then, under the lock, it removes the item from
 * the list on success or keeps it on failure, and it raises the result events from the worker
 * thread. Monitor.Wait and PulseAll tie the worker to the scheduling calls and to network changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// The application's publishing queue. Once initialized with the local presenter context (the
    /// documents, their media and library) and the remote one (the account's session), it runs the
    /// scheduled DocumentPublisher jobs one at a time, in order, on its own thread. While no network
    /// is available it holds them (Paused). A published job leaves PublishingJobs; a failed one stays
    /// there (State Error until another runs) and may be rescheduled. When the application is about
    /// to terminate, the running job is cancelled.
    /// </summary>
    public class DocumentPublisherScheduler : BindableObject, IDocumentPublisherScheduler
    {
        #region Constructors

        internal DocumentPublisherScheduler()
        {
            m_state = SchedulerState.Idle;
            // IsBackground lets the process end while the worker is still waiting; the thread
            // starts when the type's static instance is created.
            Thread thread = new Thread(RunJobs) { IsBackground = true, Name = "DocumentPublisherScheduler" };
            thread.Start();
        }

        #endregion

        #region Properties

        public static DocumentPublisherScheduler Instance
        {
            get { return s_instance; }
        }

        #endregion

        #region IDocumentPublisherScheduler Members

        public event PublishingJobCompletedHandler PublishingJobCompleted;
        public event PublishingJobFailedHandler PublishingJobFailed;

        public SchedulerState State
        {
            get { return m_state; }
        }

        public IReadOnlyList<PublishingJobItem> PublishingJobs
        {
            get
            {
                // Returns a copy made under the lock, so callers can enumerate it while the worker
                // changes the list.
                lock (m_lock)
                    return m_jobs.ToArray();
            }
        }

        public Guid SchedulePublishingFor(Document document, long collectionId, long channelId, KeywordList keywords)
        {
            // Initialize must have been called. The publisher takes its media manager, library
            // session and session manager from the two contexts as they are at this moment.
            if (m_localPresenterContext == null || m_remotePresenterContext == null)
                throw new InvalidOperationException("DocumentPublisherScheduler: not initialized");
            var publisher = new DocumentPublisher()
            {
                Document = Guard.ArgumentNull("Document", document),
                MediaManager = m_localPresenterContext.MediaManager,
                LibrarySession = m_localPresenterContext.LibrarySession,
                SessionManager = m_remotePresenterContext.SessionManager,
                TargetCollection = collectionId,
                ChannelId = channelId,
                Keywords = keywords,
            };
            var item = new PublishingJobItem(publisher, document, collectionId, channelId, keywords);
            lock (m_lock)
            {
                m_jobs.Add(item);
                m_queue.Enqueue(item);
                // Wakes the worker if it is waiting for work; the property change is raised after
                // the lock is released.
                Monitor.PulseAll(m_lock);
            }
            RaisePropertyChanged("PublishingJobs");
            return item.Id;
        }

        /// <summary>
        /// Queues a job of the list again unless it is queued or running already.
        /// </summary>
        public void Reschedule(PublishingJobItem jobItem)
        {
            Guard.ArgumentNull("Job item", jobItem);
            lock (m_lock)
            {
                // An item that is not in the list (for example after Clear), is already queued or
                // is running is left alone, so an item is never queued twice.
                if (!m_jobs.Contains(jobItem) || m_queue.Contains(jobItem) || jobItem == m_runningJob)
                    return;
                jobItem.Job.Clear(true);
                m_queue.Enqueue(jobItem);
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>
        /// Drops every job: the queued ones and the running one, which is cancelled.
        /// </summary>
        public void Clear()
        {
            PublishingJobItem running;
            lock (m_lock)
            {
                m_queue.Clear();
                m_jobs.Clear();
                // The running job is cancelled outside the lock, so the worker can take the lock
                // when Run returns. The item then stays out of the list, because the list is
                // already empty.
                running = m_runningJob;
            }
            if (running != null)
                running.Job.Cancel();
            SetState(SchedulerState.Cancelled);
            RaisePropertyChanged("PublishingJobs");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Binds the scheduler to the local library (localPresenterContext), the account's session
        /// (remotePresenterContext) and the application's life cycle.
        /// </summary>
        public void Initialize(IPresenterContext localPresenterContext, IPresenterContext remotePresenterContext, IApplicationLifeCycle applicationLifeCycle)
        {
            m_localPresenterContext = Guard.ArgumentNull("Local presenter context", localPresenterContext);
            m_remotePresenterContext = Guard.ArgumentNull("Remote presenter context", remotePresenterContext);
            // Initialize can be repeated: the previous life-cycle object loses the handler before
            // the new one gets it, and removing the network handler before adding it keeps it
            // attached exactly once.
            if (m_applicationLifeCycle != null)
                m_applicationLifeCycle.PropertyChanged -= OnApplicationLifeCycleChanged;
            m_applicationLifeCycle = applicationLifeCycle;
            if (m_applicationLifeCycle != null)
                m_applicationLifeCycle.PropertyChanged += OnApplicationLifeCycleChanged;
            NetworkInformation.Instance.PropertyChanged -= OnNetworkChanged;
            NetworkInformation.Instance.PropertyChanged += OnNetworkChanged;
        }

        #endregion

        #region Private functions

        private void RunJobs()
        {
            while (true)
            {
                PublishingJobItem item;
                lock (m_lock)
                {
                    // The head job blocks everything behind it: if it needs the network and none
                    // is available, later jobs wait too and the state shows Paused. With an empty
                    // queue, the state is left as it was.
                    while (m_queue.Count == 0 || (m_queue.Peek().Job.RequiresNetwork && !NetworkInformation.Instance.IsNetworkAvailable))
                    {
                        if (m_queue.Count > 0)
                            SetState(SchedulerState.Paused);
                        // Releases the lock while waiting; SchedulePublishingFor, Reschedule and
                        // network changes pulse so the condition is checked again.
                        Monitor.Wait(m_lock);
                    }
                    item = m_queue.Dequeue();
                    m_runningJob = item;
                }
                SetState(SchedulerState.Running);
                // Runs synchronously on this thread and outside the lock, so scheduling, Clear and
                // cancellation remain possible during the run.
                item.Job.Run();
                // Anything other than Completed, including Cancelled, counts as not published and
                // keeps the item in m_jobs.
                bool failed = item.Job.State != BackgroundWorkerState.Completed;
                bool idle;
                lock (m_lock)
                {
                    m_runningJob = null;
                    if (!failed)
                        m_jobs.Remove(item);
                    idle = m_queue.Count == 0;
                }
                // A cancelled job raises no event. The state becomes Cancelled only if nothing
                // else is queued; otherwise the next loop sets Running.
                if (failed && item.Job.State == BackgroundWorkerState.Cancelled)
                {
                    if (idle)
                        SetState(SchedulerState.Cancelled);
                }
                else if (failed)
                {
                    // Error stays visible until the next job sets Running.
                    SetState(SchedulerState.Error);
                    PublishingJobFailed?.Invoke(item.Job, item.Job.Error);
                }
                else
                {
                    if (idle)
                        SetState(SchedulerState.Idle);
                    RaisePropertyChanged("PublishingJobs");
                    PublishingJobCompleted?.Invoke(item.Job);
                }
            }
        }

        /// <summary>
        /// PropertyChanged for State is raised only on a real change, so repeated Running calls in
        /// the loop stay silent.
        /// </summary>
        private void SetState(SchedulerState state)
        {
            if (m_state == state)
                return;
            m_state = state;
            RaisePropertyChanged("State");
        }

        private void OnNetworkChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any network property change wakes the worker, which then rereads IsNetworkAvailable
            // itself.
            lock (m_lock)
                Monitor.PulseAll(m_lock);
        }

        private void OnApplicationLifeCycleChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only when WillTerminate becomes true; only the running job is cancelled, and
            // queued jobs are not touched.
            if (!BindableObject.IsProperty(sender, e, "WillTerminate") || !m_applicationLifeCycle.WillTerminate)
                return;
            PublishingJobItem running;
            lock (m_lock)
                running = m_runningJob;
            if (running != null)
                running.Job.Cancel();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Created during type initialization, which also starts the worker thread through the
        /// constructor.
        /// </summary>
        private static readonly DocumentPublisherScheduler s_instance = new DocumentPublisherScheduler();
        private readonly object m_lock = new object();
        private readonly List<PublishingJobItem> m_jobs = new List<PublishingJobItem>();
        private readonly Queue<PublishingJobItem> m_queue = new Queue<PublishingJobItem>();
        private IPresenterContext m_localPresenterContext;
        private IPresenterContext m_remotePresenterContext;
        private IApplicationLifeCycle m_applicationLifeCycle;
        private volatile PublishingJobItem m_runningJob;
        private volatile SchedulerState m_state;

        #endregion
    }
}
