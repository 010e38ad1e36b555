using System;
using System.Threading;
using System.Threading.Tasks;
using Renmevik.Component.TaggingSession;
using Grpc.Core;

namespace TaggingSessionService
{
    /// <summary>
    /// Notifies an gRPC client stream of tagging session events the client registered for.
    /// </summary>
    /// <typeparam name="T">The type of the notification object carrying data about the event</typeparam>
    internal class StreamNotifier<T> where T : class
    {
        #region Constructors
        /// <summary>
        /// Creates a StreamNotifier without being subscribed to a client stream
        /// </summary>
        internal StreamNotifier()
        { }

        /// <summary>
        /// Creates a StreamNotifier and adds it to a gRPC client stream. The notifier can be used to notify the registered client of the events
        /// it registered for.
        /// </summary>
        /// <param name="notificationStream">The client gRPC stream to add the stream notifier to</param>
        internal StreamNotifier(IServerStreamWriter<T> notificationStream)
        {
            // Goes through the property setter so the wait handles and queue get created.
            // Assigning the field directly would leave PostNotification dropping everything.
            NotificationStream = notificationStream;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Tells if the client is subscribed to the notifier
        /// </summary>
        internal bool IsSubscribed { get { return m_notificationStream != null; } }

        /// <summary>
        /// Logger object
        /// </summary>
        public ILogger Logger { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Subscribes the client to the notifier
        /// </summary>
        /// <param name="notificationStream"></param>
        internal void Subscribe(IServerStreamWriter<T> notificationStream)
        {
            NotificationStream = notificationStream;
        }

        /// <summary>
        /// Blocks the client stream until Unsubscribe() has been called.
        ///
        /// The client stream is effectively disposed of only when Unsubscribe() has been called.
        /// </summary>
        internal void KeepSubscribed()
        {
            // The handle is null before the first subscription and again after teardown, so the
            // call returns at once in both cases.
            if (m_unsubscribeEvent == null)
                return; // not subscribed

            // Holds the calling thread, and with it the client stream, until Unsubscribe() or a
            // replacing subscription signals the event.
            m_unsubscribeEvent.WaitOne(); // blocked until notifications are stopped

            // Clearing the stream disposes the handles, releases the queue and signals
            // m_unsubscribeCompletedEvent, which a pending subscription waits on.
            NotificationStream = null;
        }

        /// <summary>
        /// Unsubscribes the client from the notifier and releases internal resources
        /// </summary>
        internal void Unsubscribe()
        {
            if (m_unsubscribeEvent == null)
                return; // not subscribed

            // This only wakes KeepSubscribed(). The teardown itself runs on that thread after it
            // wakes.
            m_unsubscribeEvent.Set(); // signal the client
        }

        internal void PostNotification(T notification)
        {
            // Posts made while not subscribed are silently dropped, not buffered.
            if (!IsSubscribed)
                return; // not subscribed

            if (m_notificationQueue == null)
                return; // not ready

            // Returns immediately. The queue's own thread delivers notifications in order.
            m_notificationQueue.EnqueueNotification(notification);
        }

        /// <summary>
        /// Notifies the subscribed client by writing the passed notification to its gRPC stream,
        /// one writer at a time
        /// </summary>
        /// <param name="notification">The notification to post</param>
        internal async Task NotifyAsync(T notification)
        {
            try
            {
                // is another thread sending a notification?
                lock (m_canWriteEvent)
                {
                    // WaitOne followed by Reset inside the lock makes check-and-claim atomic among
                    // writers. The lock cannot span the await, so the handle acts as the gate for
                    // the whole write.
                    m_canWriteEvent.WaitOne();
                    m_canWriteEvent.Reset();
                }

                await m_notificationStream.WriteAsync(notification);

                // The gate is reopened only after the write completes, so writes never overlap. A
                // gRPC stream writer accepts only one pending write at a time.
                m_canWriteEvent.Set(); // I'm done, next...
            }
            catch (Exception)
            {
                // Uses ?. because teardown may already have nulled the handle.
                m_canWriteEvent?.Set(); // just in case, to avoid a deadlock on a thrown exception
                throw;
            }
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Gets or sets the client gRPC stream the notifier is subscribed to. When the client stream is set, the notifier
        /// is subscribed to it. When it is set to null, it is unsubscribed from the previous client stream and
        /// the notifier is disposed of.
        ///
        /// WARNING: no more notifications can be sent to the client whom held the (now discarded) notifier.
        /// </summary>
        private IServerStreamWriter<T> NotificationStream
        {
            get
            {
                return m_notificationStream;
            }

            set
            {
                // Reference comparison: assigning the current stream again does not recreate the
                // queue or its thread.
                if (m_notificationStream == value)
                    return; // no change

                // stop all notifications
                if (m_notificationStream != null && m_unsubscribeEvent != null)
                    m_unsubscribeEvent.Set(); // the client was subscribed, signal it

                // if (m_notificationStream == null), there WAS nothing to unsubscribe from
                // if (value == null), there IS nothing to subscribe to at the moment
                // if (m_unsubscribeCompletedEvent == null), the unsubscription is initial
                if (value != null && m_unsubscribeCompletedEvent != null)
                {
                    // Waits for the previous subscription's teardown, which is signaled at the end
                    // of the null branch. The first subscription skips this because the handle
                    // does not exist yet.
                    m_unsubscribeCompletedEvent.WaitOne();
                    // NOTE: The wait may seem superfluous (since the unsubscription is ~done when if (value == null) anyways),
                    // but it protects against the following scenario that could otherwise occur:
                    // 1) Clients A and B are subscribed to this StreamNotifier
                    // 2) Thread T1 tells the StreamNotifier to unsubscribe from A then subscribe to B
                    // 3) Before Thread T2 is done unsubscribing from A, it hits KeepSubscribed()
                    // 4) We immediately subscribe to B after unsubscribing from A
                }

                // update m_notificationStream
                m_notificationStream = value;

                if (m_notificationStream == null)
                {
                    // Unsubscribe the client and free up resources

                    m_canWriteEvent?.Dispose();
                    m_canWriteEvent = null;

                    m_unsubscribeEvent?.Dispose();
                    m_unsubscribeEvent = null;

                    // Release only signals the queue thread. That thread disposes its own handles
                    // after it exits.
                    m_notificationQueue?.Release();
                    m_notificationQueue = null;

                    // This handle is set, not disposed, because the next subscription must wait on
                    // it.
                    m_unsubscribeCompletedEvent?.Set(); // clients stopped unsubscribing from us
                }
                else
                {
                    // Subscribe the client (unsubscription has been previously dealt with)

                    // Static events live for the duration of the notifier (not the subscription)
                    if (m_canWriteEvent == null) // not initialized
                        m_canWriteEvent = new EventWaitHandle(true, EventResetMode.ManualReset);

                    if (m_unsubscribeEvent == null) // not initialized
                        m_unsubscribeEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

                    if (m_unsubscribeCompletedEvent == null) // not initialized
                        m_unsubscribeCompletedEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

                    // Each subscription gets a fresh queue with its own delivery thread.
                    m_notificationQueue = new NotificationQueue<T>(this);

                    // Pre-set events
                    m_canWriteEvent.Set(); // unblock potentially waiting clients
                    // Cleared so KeepSubscribed() blocks even if the handle was left signaled by
                    // an earlier unsubscription.
                    m_unsubscribeEvent.Reset(); // block the next KeepSubscribed()
                    // Cleared so a later subscription waits until this one has been torn down.
                    m_unsubscribeCompletedEvent.Reset(); // block the next Subscribe() until unsubscribed
                }
            } // set
        } // property NotificationStream
        #endregion

        #region Private Fields
        private IServerStreamWriter<T> m_notificationStream; // the client stream to notify

        private EventWaitHandle        m_unsubscribeEvent; // signaled when clients stop processing notifications
        private EventWaitHandle        m_unsubscribeCompletedEvent; // signaled when the client is unsubscribed

        private EventWaitHandle        m_canWriteEvent; // if signaled, we can safely write to the client gRCP stream
        private NotificationQueue<T>   m_notificationQueue;
        #endregion
    }
} // namespace TaggingSessionService
