using System;
using System.Collections.Generic;
using System.Threading;
using Renmevik.Component.TaggingSession;

namespace TaggingSessionService
{
    /// <summary>
    /// Queue dedicated to manage notifications for StreamNotifier
    /// </summary>
    /// <typeparam name="T">The type of the notifications to queue</typeparam>
    internal class NotificationQueue<T> where T : class
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="streamNotifier">The StreamNotifier this queue is attached to</param>
        internal NotificationQueue(StreamNotifier<T> streamNotifier)
        {
            m_streamNotifier = streamNotifier;

            // init events
            m_canDequeueEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
            // Manual-reset, so it stays signaled while items remain. It is reset only under the
            // lock, once the list is empty.
            m_releaseEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

            // start notification thread
            m_notificationThread = new Thread(HonorNotificationQueue);
            // The thread runs until it is released, a null notification is dequeued, or delivery
            // fails.
            m_notificationThread.Start();
        }

        /// <summary>
        /// Logger object
        /// </summary>
        public ILogger Logger { get; set; }

        /// <summary>
        /// Queue up a notification
        /// </summary>
        /// <param name="notification">The notification to queue up</param>
        internal void EnqueueNotification(T notification)
        {
            // The list is null once ReleaseResources has run, so late posts are dropped.
            if (m_streamNotifier == null || !m_streamNotifier.IsSubscribed)
                return;

            lock (m_accessLock)
            {
                if (m_notificationQueue == null)
                    return;
                m_notificationQueue.Add(notification);
                // Set under the same lock as the reset in DequeueNotification, so a new item can
                // never be left with the event cleared.
                m_canDequeueEvent.Set();
            }
        }

        internal void Release()
        {
            lock (m_accessLock)
            {
                m_releaseEvent?.Set();
            }
        }

        /// <summary>
        /// Dequeues a notification
        /// </summary>
        /// <returns>The dequeued notification or null if no notifications was queued up</returns>
        private T DequeueNotification()
        {
            // pick the first event triggered between: release and canDequeue
            EventWaitHandle[] events = { m_releaseEvent, m_canDequeueEvent };
            // Release sits at index 0, and WaitAny returns the lowest signaled index, so a release
            // wins over pending items.
            int firstEventTriggered = WaitHandle.WaitAny(events);
            if (firstEventTriggered == 0)
            {
                // we've been asked to release the queue and exit
                return null;
            }

            // honor the queue
            T firstNotification = null;

            lock (m_accessLock)
            {
                if (m_notificationQueue.Count > 0)
                {
                    firstNotification = m_notificationQueue[0];
                    // FIFO: the oldest item is taken first. Remove matches index 0 itself, so
                    // order is preserved.
                    m_notificationQueue.Remove(firstNotification);
                }

                // reset the event if there's no more notification to post
                if (m_notificationQueue.Count == 0)
                    m_canDequeueEvent.Reset();
            }

            // A null return ends the delivery loop, so enqueuing a null notification stops
            // delivery just as a release does.
            return firstNotification;
        }

        /// <summary>
        /// Repeatedly dequeues a notification to notify our StreamNotifier
        /// </summary>
        private void HonorNotificationQueue()
        {
            T notification = null;

            while ((notification = DequeueNotification()) != null)
            {
                try
                {
                    if (m_streamNotifier == null || !m_streamNotifier.IsSubscribed)
                        break; // stop and clear the queue

                    // Blocking: Wait until the notification has been sent
                    m_streamNotifier.NotifyAsync(notification).Wait();
                }
                catch (Exception e)
                {
                    // When exceptions occur, this means we stop the notifications.
                    Logger?.LogWarning(String.Format("NotificationQueue: an error occured while attempting to notify. Unsubscribing the client stream notifier. Error was {0}", e));
                    // Wakes KeepSubscribed(), which tears down the whole notifier.
                    m_streamNotifier.Unsubscribe();
                    break; // stop and clear the queue
                }
            }

            // Items still queued are discarded, not delivered.
            ReleaseResources();
        }

        private void ReleaseResources()
        {
            lock (m_accessLock)
            {
                m_canDequeueEvent?.Dispose();
                m_canDequeueEvent = null;

                m_releaseEvent?.Dispose();
                m_releaseEvent = null;

                m_notificationQueue?.Clear();
                m_notificationQueue = null;
            }
        }

        private StreamNotifier<T> m_streamNotifier;
        private Thread m_notificationThread;
        private EventWaitHandle m_canDequeueEvent;
        private EventWaitHandle m_releaseEvent;
        private List<T> m_notificationQueue = new List<T>();
        private object m_accessLock = new object();
    }
}
