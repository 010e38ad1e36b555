using System;
using System.Linq;
using Android.Views;
using Renmevik.Common;
using Java.Lang;


namespace Renmevik.Component.MonoDroidMedia
{
	/// <summary>
	/// Merges one or two tracks into a single output stream, alternating between tracks in blocks
	/// so neither runs too far ahead of the other.
	/// </summary>
	public class MediaSampleSmartQueue
	{
		object m_lockObject = new object();

		MediaSampleQueue[] m_queues;
		int m_currentTrackIndex = -1;
		long m_maxSampleTimeOffsetUs;
		long m_minBlockDurationUs;
		bool m_isEarlyEndOfInput;

		public MediaSampleSmartQueue(int trackCount, long maxSampleTimeOffsetUs, long minBlockDurationUs)
		{
			if (trackCount != 1 && trackCount != 2)
				throw new System.Exception("MediaSampleQueue.ctr: trackCount != 1 && trackCount != 2");
			
			m_maxSampleTimeOffsetUs = maxSampleTimeOffsetUs;
			m_minBlockDurationUs = minBlockDurationUs;

			m_queues = new MediaSampleQueue[trackCount];
			for (int i = 0; i < trackCount; i++)
				m_queues[i] = new MediaSampleQueue();
		}

		public bool IsTooLong(int trackIndex)
		{
			lock (m_lockObject)
			{
				long reasonableMaxQueueDuration = GetReasonableMaxQueueDurationUs(trackIndex);
				long approxCurrentQueueDuration = GetApproximateCurrentQueueDurationUs(trackIndex);

				if (approxCurrentQueueDuration > reasonableMaxQueueDuration)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Same limit for every track: twice the minimum block duration. Example: a 500 ms block
		/// allows 1 s of queued time.
		/// </summary>
		public long GetReasonableMaxQueueDurationUs(int trackIndex)
		{
				return m_minBlockDurationUs * 2;
		}

		/// <summary>
		/// Approximates queued duration as the newest enqueued time minus the newest dequeued time.
		/// Returns 0 for an unknown track.
		/// </summary>
		public long GetApproximateCurrentQueueDurationUs(int trackIndex)
		{
			lock (m_lockObject)
			{
				if (trackIndex < 0 || trackIndex >= m_queues.Length)
					return 0;

				MediaSampleQueue q = m_queues[trackIndex];
				return (q.MaxEnqueuedSampleTimeUs - q.MaxDequeuedSampleTimeUs);
			}
		}

		public void SignalEndOfInput(int trackIndex)
		{
			lock (m_lockObject)
			{
				if (trackIndex < 0 || trackIndex >= m_queues.Length)
				{
					// End of input for an unknown track ends the whole stream; IsAllDequeued then
					// reports true.
					m_isEarlyEndOfInput = true;
					return;
				}

				m_queues[trackIndex].SignalEndOfInput();
			}
		}

		public void EnqueueMediaSample(MediaSample mediaSample, bool isLastSample)
		{
			lock (m_lockObject)
			{
				if (mediaSample.TrackIndex < 0 || mediaSample.TrackIndex >= m_queues.Length)
					throw new System.ArgumentOutOfRangeException("MediaSampleQueue.EnqueueMediaSample: trackIndex");

				if (isLastSample && m_queues[mediaSample.TrackIndex].IsEndOfInput)
					throw new System.ArgumentOutOfRangeException("MediaSampleQueue.EnqueueMediaSample: isLastSample && m_queues[trackIndex].IsEndOfInput");

				MediaSampleQueue q = m_queues[mediaSample.TrackIndex];

				// Marks end of input before enqueuing, so a second last sample for the same track
				// is rejected by the check above.
				if (isLastSample)
					m_queues[mediaSample.TrackIndex].SignalEndOfInput();

				q.Enqueue(mediaSample);
			}
		}

		/// <summary>
		/// Reads queue state without taking the lock.
		/// </summary>
		public bool IsAllDequeued
		{
			get
			{
				if (m_isEarlyEndOfInput)
					return true;

				bool isAllDequeued = true;
				for (int i = 0; i < m_queues.Length; i++)
				{
					if (!m_queues[i].IsAllDequeued)
						isAllDequeued = false;
				}

				return isAllDequeued;
			}
		}

		/// <summary>
		/// Only valid with two tracks, since index 1 - i flips between 0 and 1. Deactivating the
		/// old queue makes its next block time from a fresh start.
		/// </summary>
		void SwitchTrack()
		{
			m_queues[m_currentTrackIndex].Deactivate();
			m_currentTrackIndex = 1 - m_currentTrackIndex;
		}

		public MediaSample DequeueMediaSample()
		{
			lock (m_lockObject)
			{
				MediaSample mediaSample = DequeueMediaSamplePrivate();
				return mediaSample;
			}
		}

		/// <summary>
		/// Public but takes no lock; callers outside DequeueMediaSample must hold m_lockObject. A
		/// null return means no output this cycle, not necessarily end of stream.
		/// </summary>
		public MediaSample DequeueMediaSamplePrivate()
		{
			int trackCount = m_queues.Length;

			int totalSampleCount = 0;
			for (int i = 0; i < trackCount; i++)
				totalSampleCount += m_queues[i].Count;

			if (totalSampleCount == 0)
				return null;

			// Single-track case
			if (trackCount == 1)
			{
				MediaSample mediaSampleOut = m_queues[0].Dequeue();
				return mediaSampleOut;
			}

			// Stereo Audio/Video processing rules:

			// 1) When current track is empty, set current track to other track
			if (m_currentTrackIndex < 0)
			{
				if (m_queues[0].Count > 0)
					m_currentTrackIndex = 0;
				else
					m_currentTrackIndex = 1;
			}

			MediaSampleQueue q0 = m_queues[m_currentTrackIndex];
			MediaSampleQueue q1 = m_queues[1 - m_currentTrackIndex];

			if (q0.IsAllDequeued && q1.IsAllDequeued)
				throw new System.Exception("MediaSampleQueue.DequeueMediaSample: totalSampleCount == 0");

			// 2) Current track has frames
			if (q0.Count > 0)
			{
				// 2.1) Other track is all dequeued
				if (q1.IsAllDequeued)
				{
					MediaSample mediaSampleOut = q0.Dequeue();
					return mediaSampleOut;
				}

				// compute difference between times
				long mediaSampleInTimeUs = q0.PeekSampleTime();
				// How far the current track has run ahead of the other. Example: 900000 minus
				// 400000 is 500 ms ahead; if that exceeds the allowed offset, output switches
				// tracks.
				long sampleTimeOffset = mediaSampleInTimeUs - q1.LastDequeuedSampleTimeUs;

				// 2.2) Timestamp of current packet - timestamp of last dequeued other packet
				if (sampleTimeOffset > m_maxSampleTimeOffsetUs)
				{
					// switch to other track (avoids blatant buffering on the other queue)
					SwitchTrack();

					// return packet from new current track if it has any
					if (q1.Count > 0)
					{
						MediaSample mediaSampleOut = q1.Dequeue();
						return mediaSampleOut;
					}
					else
					{
						return null;	// skip cycle
					}
				}
				else
				{
					// return current packet
					MediaSample mediaSampleOut = q0.Dequeue();
					return mediaSampleOut;
				}

			}
			// 3) Current track is all dequeued
			else if (q0.IsAllDequeued)
			{
				// switch to other track and return packet from other track if it has any
				SwitchTrack();
				if (q1.Count > 0)
				{
					MediaSample mediaSampleOut = q1.Dequeue();
					return mediaSampleOut;
				}
				else
				{
					throw new System.Exception("MediaSampleQueue.DequeueMediaSample: q0.IsAllDequeued && q1.Count == 0");
				}
			}
			// 4) No frames on either track
			else
			{
				// 4.1) Check current packet time - so that queue isn't switched prematurely
				long blockDuration = q0.BlockDuration;
				// Keeps the track until its block spans the minimum duration, so output does not
				// switch on every short gap.
				if (blockDuration < m_minBlockDurationUs)
					return null;	// skip cycle

				// 4.2) Switch to other track (because no new packets will be dequeued from the current track
				//		before the other track has first caught up)
				if (q1.Count > 0)
				{
					SwitchTrack();

					// return packet from new current track
					MediaSample mediaSampleOut = q1.Dequeue();
					return mediaSampleOut;
				}
				else
				{
					return null;	// skip cycle
				}
			}
		}
	}

}
