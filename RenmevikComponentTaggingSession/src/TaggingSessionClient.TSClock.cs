using System;
using System.Threading;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Accessor
        /// </summary>
        public IClock Clock
        {
            // Replacing the clock discards all samples and the offset, since they were in the old
            // clock's units.
            set
            {
                if (m_clock == null)
                    Logger?.LogVerbose($"TaggingSessionClient - A clock has been assigned - starting clock synchronization");
                else
                    Logger?.LogVerbose($"TaggingSessionClient - A new clock has been assigned - re-initialization clock synchronization");

                // Assigned before the reset so the new sampling loop reads the new clock.
                m_clock = value;

                // 1- Cancel (if any)
                CancelAndResetClockSynchronization();

                // (re)-Initialize time sampling
                LaunchClockSynchronization();
            }
        }

        // Clock access
        private IClock m_clock;

        /// <summary>
        /// Accessor
        /// </summary>
        public bool IsSynchronized { get { return m_tsOffset != long.MinValue; } }

        /// <summary>
        /// Recreated each time sampling starts and disposed when it is reset.
        /// </summary>
        private CancellationTokenSource m_cancelClockSynchronizationTokenSource;

        private readonly object tscsLock = new object();

        private int m_samplingIndex = 0;                                                    // This index is also used to compute the next sampling index
        /// <summary>
        /// Number of samples kept in the ring for the offset estimate.
        /// </summary>
        private static int samplingWindow = 20;

        /// <summary>
        /// Time samples (local send time, local receive time, server time)
        /// </summary>
        private Tuple<long, long, long>[] m_timeSamples = new Tuple<long, long, long>[samplingWindow];

        /// <summary>
        /// Time stamp offset
        /// </summary>
        private long m_tsOffset = long.MinValue;


        private long LocalToServerTime(long localTime)
        {
            lock (tscsLock)
            {
                // -1 is the "no time" marker and is passed through unconverted.
                if (localTime == -1)
                    return -1;

                // Clocks not yet synchronized
                if (m_tsOffset == long.MinValue) return -1;

                // Local ticks are rescaled to server ticks and shifted; e.g. 3,000 at scale 1000
                // with server scale 10,000,000 and offset 5,000,000 gives 35,000,000.
                return (long) ((double)localTime * m_scaleServer / m_clock.Scale) + m_tsOffset;
            }
        }

        private long ServerToLocalTime(long serverTime)
        {
            lock (tscsLock)
            {
                // Clocks not yet synchronized
                if (m_tsOffset == long.MinValue) return -1;

                if (serverTime == -1)
                    return -1;

                // Inverse of LocalToServerTime: remove the offset, then rescale to local ticks.
                return (long) ((double)(serverTime - m_tsOffset) * m_clock.Scale / m_scaleServer);
            }
        }

        private long LocalToServerSpan(long localSpan)
        {
            lock (tscsLock)
            {
                // Guard against an invalid local clock scale
                if (m_clock.Scale == 0)
                    return long.MinValue;

                // Spans are only rescaled, with no offset, since differences do not depend on the
                // clock origin.
                return (long)((double)localSpan * m_scaleServer / m_clock.Scale);
            }
        }

    }

}
