using System;
using System.Collections.Generic;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.RemotePresenter
{
    /// <summary>
    /// Sends the edited documents of remote matches back to the server, one at a time on a thread
    /// of its own, in the order they were scheduled. A match scheduled again while it waits is sent
    /// once, with all its edits.
    /// </summary>
    public class DataUpdaterScheduler
    {
        private static readonly DataUpdaterScheduler s_instance = new DataUpdaterScheduler();

        private readonly object m_lock = new object();
        private readonly Queue<PIMatch> m_pending = new Queue<PIMatch>();
        private IPresenterContext m_presenterContext;
        private IApplicationLifeCycle m_applicationLifeCycle;
        private IComponentLogger m_logger;
        private bool m_running;

        public static DataUpdaterScheduler Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Sets the presenter context whose session the uploads use.
        /// </summary>
        public void Initialize(IPresenterContext presenterContext, IApplicationLifeCycle applicationLifeCycle, IComponentLogger logger)
        {
            m_presenterContext = presenterContext;
            m_applicationLifeCycle = applicationLifeCycle;
            m_logger = logger;
        }

        /// <summary>
        /// Queues the upload of the match's document.
        /// </summary>
        public void ScheduleUpdateFor(PIMatch match)
        {
            lock (m_lock)
            {
                if (m_pending.Contains(match))
                {
                    return;
                }
                m_pending.Enqueue(match);
                if (m_running)
                {
                    return;
                }
                m_running = true;
            }
            ThreadPool.QueueUserWorkItem(state => RunPending());
        }

        private void RunPending()
        {
            while (true)
            {
                PIMatch match;
                lock (m_lock)
                {
                    if (m_pending.Count == 0)
                    {
                        m_running = false;
                        return;
                    }
                    match = m_pending.Dequeue();
                }
                Update(match);
            }
        }

        /// <summary>
        /// Sends a copy of the match's document that names the server's media root (the match's own
        /// names the local cache); the match's document takes the time the server recorded.
        /// </summary>
        private void Update(PIMatch match)
        {
            Library.Base.Document document = match.Document;
            if (document == null || m_presenterContext == null)
            {
                return;
            }
            var remoteDocument = new LibraryDocument(m_presenterContext.MediaManager);
            document.DeepCopyTo(remoteDocument);
            remoteDocument.MediaRootDir = match.RemoteMediaRootDir;

            var updater = new DocumentBodyUpdater(document, remoteDocument, m_presenterContext.SessionManager, false);
            updater.Logger = m_logger;
            updater.Run();
            if (updater.Error != null)
            {
                LogHelper.LogException(m_logger, "DataUpdaterScheduler: the match's document was not sent.", updater.Error);
            }
        }
    }
}
