/*
 * Estimates the offset between the local clock and the server's session clock by repeated
 * round-trip sampling. LaunchClockSynchronization starts a loop that reschedules itself. Each pass
 * reads local time before and after GetSessionTimeAsync, stores the triple in a 20-slot ring
 * buffer, and recomputes m_tsOffset from the samples with lower latency. The Clock setter calls
 * CancelAndResetClockSynchronization before each launch, stopping the previous loop and marking
 * the clocks as not synchronized. tscsLock guards the buffer, the index and the offset.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Launch the clock synchronization
        /// </summary>
        void LaunchClockSynchronization()
        {
            // The call is not awaited: the first pass runs until its first await, and the rest
            // continues in the background until the token source is cancelled.
            m_cancelClockSynchronizationTokenSource = new CancellationTokenSource();

            UpdateClockSynchronizationAndScheduleNext(m_cancelClockSynchronizationTokenSource.Token);
        }

        /// <summary>
        /// Cancel and reset clock synchronization
        /// </summary>
        void CancelAndResetClockSynchronization()
        {
            lock (tscsLock)
            {
                if (m_cancelClockSynchronizationTokenSource != null)
                {
                    // The old loop stops because its pending Task.Delay and any in-flight request
                    // observe this token.
                    m_cancelClockSynchronizationTokenSource.Cancel();
                    m_cancelClockSynchronizationTokenSource.Dispose();
                    m_cancelClockSynchronizationTokenSource = null;
                }

                // Reset clock info
                m_tsOffset = long.MinValue;
                // With the index back at 0, estimation reads only slots written after the reset,
                // so stale samples are ignored without clearing the array.
                m_samplingIndex = 0;
            }
        }

        private async Task FetchSamplingPoint(CancellationToken cancellationToken)
        {
            if (m_clock == null)
                return;

            if (m_serviceClient == null)
                return;

            long tlTx = m_clock.Time;                   // 'Local time'
            // A local time of 0 is treated as a clock that has not started, so no sample is taken.
            if (tlTx == 0)
                return;

            var ts = await GetSessionTimeAsync(cancellationToken);
            if (ts == null)
                return;
            long tlRx = m_clock.Time;                   // 'Local time'

            // The server reading is assumed to fall at the midpoint of the round trip, that is,
            // equal latency each way; a request sent at 4990 and answered at 5010 is placed at
            // 5000.
            long tlCenter = (tlTx + tlRx) / 2;
            Logger?.LogVerbose($"TaggingSessionClient - Adding sample tl = {tlCenter} ({(double)tlCenter / m_clock.Scale} sec.) ts = {ts.Item1} ({ts.Item1 / (double)ts.Item2} sec.) for clock offset estimation");
            Logger?.LogVerbose($">>> The 'GetSessionTime' request took {(tlRx - tlTx)} ({(double)(tlRx - tlTx) / m_clock.Scale} sec.)");
            // Used for logging only; the estimate itself is made by AddSamplePoint. For example,
            // with a local Scale of 1000, a server Scale of 10,000,000, tlCenter = 5000 and ts =
            // 80,000,000: 80,000,000 − 5 × 10,000,000 = 30,000,000, that is, 3 s.
            long offset = (long)(ts.Item1 - (double)tlCenter / m_clock.Scale * m_scaleServer);
            Logger?.LogVerbose($">>>> This sample alone would lead to an offset of {offset} ({(double)offset / m_scaleServer} sec)");
            AddSamplePoint(tlTx, tlRx, ts.Item1, cancellationToken);
        }

        private void AddSamplePoint(long localTimeTx, long localTimeRx, long serverTime, CancellationToken cancellationToken)
        {
            lock (tscsLock)
            {
                // Checked under the lock, so a sample from a loop cancelled by the reset cannot
                // land after the reset.
                if (cancellationToken.IsCancellationRequested)
                    return;

                // We keep the last N samples only
                m_timeSamples[m_samplingIndex % samplingWindow] = new Tuple<long, long, long>(localTimeTx, localTimeRx, serverTime);
                // The index only grows; the slot is index % 20, so the 26th sample (index 25)
                // overwrites slot 5.
                ++m_samplingIndex;

                // Update offset estimation everytime a new sample is added
                UpdateClockOffsetEstimation(cancellationToken);
            }
        }

        private void UpdateClockOffsetEstimation(CancellationToken cancellationToken)
        {
            lock (tscsLock)
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Compute the average latency
                int sampleCount = m_samplingIndex < samplingWindow ? m_samplingIndex : samplingWindow;
                double averageLatency = 0;
                // sampleCount is at least 1 because this always runs right after an increment.
                // Once 20 samples exist, all slots are used and their order does not matter.
                for (int index = 0; index < sampleCount; index++)
                    averageLatency += m_timeSamples[index % samplingWindow].Item2 - m_timeSamples[index % samplingWindow].Item1;
                averageLatency = averageLatency / sampleCount;

                // Only samples with a latency below the average one are used to estimate the offset
                double tsSum = 0, tlSum = 0;
                int consideredSamples = 0;
                for (int index = 0; index < sampleCount; index++)
                {
                    // Samples with a latency up to 1.3 times the average are kept. For latencies
                    // of 10, 10 and 40, the average is 20 and the limit is 26, so the 40 sample is
                    // dropped.
                    if (m_timeSamples[index % samplingWindow].Item2 - m_timeSamples[index % samplingWindow].Item1 <= 1.3f * averageLatency)
                    {
                        tsSum += m_timeSamples[index % samplingWindow].Item3;
                        tlSum += m_timeSamples[index % samplingWindow].Item1 / 2 + m_timeSamples[index % samplingWindow].Item2 / 2; // averaging the sum
                        ++consideredSamples;
                    }
                }
                if (consideredSamples > 0)
                {
                    // The offset is the mean server time minus the mean local midpoint rescaled to
                    // server units.
                    m_tsOffset = (long)((tsSum - tlSum / m_clock.Scale * m_scaleServer) / consideredSamples);
                }
                Logger?.LogVerbose($"TaggingSessionClient - Clock offset estimation. Offset = {m_tsOffset} ({(double) m_tsOffset / m_scaleServer} sec) ({sampleCount} available samples, {consideredSamples} used samples)");
            }
        }

        private async Task UpdateClockSynchronizationAndScheduleNext(CancellationToken cancellationToken)
        {
            if (m_serviceClient == null)
                return;

            if (cancellationToken.IsCancellationRequested)
                return;

            try
            {
                await FetchSamplingPoint(cancellationToken);

                // Do every 10 seconds for a while
                int interval = 10000;
                // Right after a reset with no sample yet, the next try comes after 5 ms; the loop
                // then samples every second until the window is full, and every 10 s after that.
                if (m_samplingIndex < samplingWindow)
                    interval = m_samplingIndex == 0 ? 5 : 1000;

                if (cancellationToken.IsCancellationRequested)
                    return;

                // Cancelling the token cancels the delay, so the continuation sees IsCanceled and
                // the chain ends.
                await Task.Delay(interval, cancellationToken).ContinueWith(async antecedent =>
                {
                    if (!antecedent.IsCanceled && !antecedent.IsFaulted)
                        await UpdateClockSynchronizationAndScheduleNext(cancellationToken);
                });
            }
            catch {  /* Ignore exceptions */}
        }
    }

}
