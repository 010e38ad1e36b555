/*
 * Queues samples of one media type in arrival order and records the timing of what passes through:
 * the highest enqueued and dequeued timestamps, the last dequeued one, and the first one dequeued
 * in the current block. A block starts at construction and after each Deactivate call, and
 * BlockDuration measures how far dequeuing has moved within it. End of input is a separate flag
 * from SignalEndOfInput; IsAllDequeued needs both that flag and an empty queue. Nothing here takes
 * a lock, so callers must serialize access themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renmevik.Component.MonoDroidMedia
{
	// Input is sorted with respect to block boundaries only.

	public class MediaSampleQueue
	{
		/// <summary>
		/// Unknown until the first Enqueue sets it; a later sample of another type makes Enqueue
		/// throw.
		/// </summary>
		MediaType m_mediaType;
		Queue<MediaSample> m_queue;
		long m_currentBlockFirstDequeuedSampleTimesUs;	// long.MaxValue == undefined
		long m_lastDequeuedSampleTimeUs;
		/// <summary>
		/// Maxima, so out-of-order timestamps never lower them; the enqueued maximum minus the
		/// dequeued maximum approximates how much time is still queued.
		/// </summary>
		long m_maxDequeuedSampleTimeUs;
		long m_maxEnqueuedSampleTimeUs;
		bool m_isEndOfInput;

		public MediaSampleQueue()
		{
			m_lastDequeuedSampleTimeUs = 0;
			m_maxDequeuedSampleTimeUs = 0;
			m_maxEnqueuedSampleTimeUs = 0;
			m_isEndOfInput = false;

			m_mediaType = Renmevik.Component.MonoDroidMedia.MediaType.Unknown;
			m_queue = new Queue<MediaSample>();
			Deactivate();
		}

		public void Deactivate()
		{
			m_currentBlockFirstDequeuedSampleTimesUs = long.MaxValue;
		}

		public int Count
		{
			get
			{
				return m_queue.Count;
			}
		}

		/// <summary>
		/// Example: first dequeue after Deactivate at 1000000, last dequeue at 1400000 gives
		/// 400000. It is 0 until something is dequeued after Deactivate, and negative if timestamps
		/// went backwards.
		/// </summary>
		public long BlockDuration
		{
			get
			{
				if (m_currentBlockFirstDequeuedSampleTimesUs == long.MaxValue)
					return 0;

				long duration = m_lastDequeuedSampleTimeUs - m_currentBlockFirstDequeuedSampleTimesUs;
				return duration;
			}
		}

		public long LastDequeuedSampleTimeUs
		{
			get
			{
				return m_lastDequeuedSampleTimeUs;
			}
		}

		public long MaxEnqueuedSampleTimeUs
		{
			get
			{
				return m_maxEnqueuedSampleTimeUs;
			}
		}

		public long MaxDequeuedSampleTimeUs
		{
			get
			{
				return m_maxDequeuedSampleTimeUs;
			}
		}

		public bool IsAllDequeued
		{
			get
			{
				return m_isEndOfInput && m_queue.Count == 0;
			}
		}

		public bool IsEndOfInput
		{
			get
			{
				return m_isEndOfInput;
			}
		}

		public MediaType MediaType
		{
			get
			{
				return m_mediaType;
			}
		}

		public void SignalEndOfInput()
		{
			m_isEndOfInput = true;
		}
	
		public void Enqueue(MediaSample mediaSample)
		{
			if (m_mediaType == MediaType.Unknown)
				m_mediaType = mediaSample.MediaType;
			else if (mediaSample.MediaType != m_mediaType)
				throw new System.Exception("MediaSampleQueue.Enqueue mediaSample.MediaType != m_mediaType");

			m_maxEnqueuedSampleTimeUs = System.Math.Max(m_maxEnqueuedSampleTimeUs, mediaSample.SampleTimeUs);

			m_queue.Enqueue(mediaSample);
		}

		/// <summary>
		/// Returns null when empty, unlike Peek and PeekSampleTime, which throw.
		/// </summary>
		public MediaSample Dequeue()
		{
			if (m_queue.Count == 0)
				return null;

			MediaSample sample = m_queue.Dequeue();

			// The first dequeue after Deactivate fixes the start time of the new block.
			if (m_currentBlockFirstDequeuedSampleTimesUs == long.MaxValue)
				m_currentBlockFirstDequeuedSampleTimesUs = sample.SampleTimeUs;

			m_lastDequeuedSampleTimeUs = sample.SampleTimeUs;
			m_maxDequeuedSampleTimeUs = System.Math.Max(m_maxDequeuedSampleTimeUs, sample.SampleTimeUs);
			return sample;
		}

		public MediaSample Peek()
		{
			if (m_queue.Count == 0)
				throw new System.Exception();	// This should never happen (caller is supposed to check queue size first)

			MediaSample sample = m_queue.Peek();
			return sample;
		}

		public long PeekSampleTime()
		{
			if (m_queue.Count == 0)
				throw new System.Exception();	// This should never happen (caller is supposed to check queue size first)

			MediaSample sample = m_queue.Peek();
			return sample.SampleTimeUs;
		}

		public override string ToString()
		{
			string m_mediaTypeStr = m_mediaType.ToString();
			// Keeps only the last five characters of the type name.
			return string.Format("{0} count={1} endOfInput={2}", m_mediaTypeStr.Substring(m_mediaTypeStr.Length - 5), Count, m_isEndOfInput);
		}

	}
}
