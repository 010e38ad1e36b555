/*
 * Holds the bookkeeping for one MediaCodec decoder. Compressed samples are copied into pooled
 * TempBuffers and paired, oldest first, with input buffer indices from DequeueInputBuffer; decoded
 * outputs are queued as OutputBufferStates and released in the same order. Input-side state is
 * guarded by m_lock and output-side state by m_lock2, so feeding and draining can run on separate
 * threads. Start must run before the buffer arrays are used, and Reset releases the decoder for
 * good.
 */
using Android.Media;
using Java.Nio;
using System.Text;
using Renmevik.Common;
using Renmevik.Component.Media;
using Java.Lang;
using Android.Net;
using System.Collections.Generic;
using System;

namespace Renmevik.Component.MonoDroidMedia
{
    class DecoderState
    {
        public MediaCodec m_decoder;
        public bool m_isVideo;
        /// <summary>
        /// Set by AddTempBuffer when a sample lands near m_duration, or by SetEosReached; only
        /// Flush clears it.
        /// </summary>
        private bool m_eosReached;

        /// <summary>
        /// While true, AddTempBuffer records each sample time and re-estimates m_sampleDuration
        /// from them; it switches itself off once at least 9 times are collected and an estimate
        /// exists.
        /// </summary>
        public bool m_useSampleDurationHeuristics = false;
        private List<long> m_sampleTimesForSampleDurationHeuristics;

        /// <summary>
        /// A value of zero or less means unknown, and AddTempBuffer then skips both the
        /// sample-duration estimate and end-of-stream detection; samples arriving past it stretch
        /// it.
        /// </summary>
        public long m_duration = -1;
        public long m_sampleDuration = -1;
        /// <summary>
        /// Largest and smallest sample times added since the last Flush; -1 means no sample yet.
        /// </summary>
        long m_maxSampleTime = -1;
        public long m_minSampleTime = -1;

        /// <summary>
        /// Codec input indices not yet paired with a sample, oldest first; AddInputBuffer rejects
        /// duplicates.
        /// </summary>
        public List<int> m_availableInputBufferIndices;
        List<OutputBufferState> m_availableOutputBuffers;
        public List<TempBuffer> m_tempBuffers;

        public ByteBuffer[] m_inputBuffers;
        public ByteBuffer[] m_outputBuffers;

        /// <summary>
        /// BufferInfo objects free for the next output dequeue; the head is what GetBufferInfo
        /// hands out and what AddOutputBuffer expects back.
        /// </summary>
        List<MediaCodec.BufferInfo> m_bufferInfoPool;

        /// <summary>
        /// m_lock covers input-side state and m_lock2 covers output-side state; no method here
        /// holds both at once.
        /// </summary>
        public object m_lock;
        public object m_lock2;

        ObjectPool<TempBuffer> m_tempBufferPool;
        ObjectPool<OutputBufferState> m_outputBufferPool;
        ByteBufferPool m_byteBufferPool;

        public DecoderState(MediaCodec decoder)
        {
            m_decoder = decoder;

            m_availableInputBufferIndices = new List<int>();
            m_availableOutputBuffers = new List<OutputBufferState>();
            m_tempBuffers = new List<TempBuffer>();

            m_sampleTimesForSampleDurationHeuristics = new List<long>();


            m_tempBufferPool = new ObjectPool<TempBuffer>(false);
            m_outputBufferPool = new ObjectPool<OutputBufferState>(false);

            m_bufferInfoPool = new List<MediaCodec.BufferInfo>();

            m_byteBufferPool = new ByteBufferPool(false);
           
		    m_lock = new object();
		    m_lock2 = new object();
	    }


	    public void Start()
	    {
		    m_decoder.Start();
		    // The buffer arrays are fetched only after Start, because the codec provides them once
		    // it is started.
		    m_inputBuffers = m_decoder.GetInputBuffers();
		    m_outputBuffers = m_decoder.GetOutputBuffers();
	    }



	    public void Reset(bool flush)
	    {
		    // Flushing first returns pooled temp and output objects before the codec is released.
		    if (flush)
		    {
			    Flush();
		    }
		    // Any exception from Stop is swallowed so that Release and the cleanup below still
		    // run.
		    try
		    {
			    m_decoder.Stop();
		    }
		    catch (System.Exception e)
		    {
		    }

            m_decoder.Release();
            // From here m_decoder is null, so Start, Flush and every method that calls the codec
            // cannot be used on this instance again.
            m_decoder = null;


            m_byteBufferPool.Clear();

		    m_inputBuffers = null;
		    m_outputBuffers = null;
	    }


        public void Flush()
        {
            lock (m_lock)
            {
                // MediaCodec.Flush invalidates every dequeued index, so pending input indices are
                // dropped rather than handed back.
                m_availableInputBufferIndices.Clear();

                for (int i = 0; i < m_tempBuffers.Count; i++)
                {
                    TempBuffer tempBuffer = m_tempBuffers[i];
                    ReleaseTempBuffer(tempBuffer);
                }
                m_tempBuffers.Clear();

                m_sampleTimesForSampleDurationHeuristics.Clear();
            }

            lock (m_lock2)
            {
                ReleaseOutputBuffers();
                m_availableOutputBuffers.Clear();

                m_bufferInfoPool.Clear();
                // The codec is flushed while m_lock2 is held, so no output entry can be added or
                // released during the flush.
                m_decoder.Flush();
            }

            // The sample-time range and end-of-stream flag start over, so the next samples begin a
            // fresh range.
            m_minSampleTime = -1;
            m_maxSampleTime = -1; 

            m_eosReached = false;
        }



        public TempBuffer AddTempBuffer(long sampleTime, ByteBuffer srcBuffer, int size, MediaExtractorSampleFlags flags)
	    {
		    lock (m_lock)
            {
                // The sample is copied into a pooled byte array held by a pooled TempBuffer, which
                // is queued at the tail.
                byte[] temp = m_byteBufferPool.RequestBuffer(size);

                TempBuffer bufferState = m_tempBufferPool.RequestObject();
                bufferState.Init(sampleTime, srcBuffer, size, temp, flags);
			    m_tempBuffers.Add(bufferState);

                if (bufferState.m_sampleTime >= m_maxSampleTime)
                {
                    m_maxSampleTime = bufferState.m_sampleTime; 
                }
                if (m_minSampleTime < 0 || bufferState.m_sampleTime < m_minSampleTime)
                {
                    m_minSampleTime = bufferState.m_sampleTime; 
                }
                  
                // Duration-based estimation and end-of-stream detection run only when a positive
                // duration is known.
                if (m_duration > 0)
                {
                    if (m_sampleDuration <= 0)
                    {
                        m_useSampleDurationHeuristics  = true;
                    }


                    if (m_useSampleDurationHeuristics)
                    {
                        m_sampleTimesForSampleDurationHeuristics.Add(bufferState.m_sampleTime);

                        FrameRate frameRate = FrameRate.ComputeFrameRateFromSampleTimes(m_sampleTimesForSampleDurationHeuristics);
                        if (frameRate.IsValid)
                        {
                            m_sampleDuration = frameRate.AverageTimePerFrameRoundedAsLong;
                        }
                        // Nine or more collected times plus a usable estimate end the heuristic;
                        // later samples keep the last estimate.
                        if (m_sampleTimesForSampleDurationHeuristics.Count >= 9 && m_sampleDuration >= 0)
                        {
                            m_useSampleDurationHeuristics = false;
                        }
                    }


				    // The 20 ms step is a fallback used until a sample duration is known.
				    long timePerFrame = TimeConversion.SecondsToReferenceTime(0.02); // 20 ms

				    if (m_sampleDuration > 0)
				    {
					    timePerFrame = m_sampleDuration;
				    }

				    // m_duration may be wronlgy detected !
				    // If the sampleTime is bigger than m_duration, update m_duration:
				    if (bufferState.m_sampleTime > m_duration - timePerFrame)
				    {
					    // Example: with m_duration 10,000,000 and timePerFrame 400,000, a sample
					    // at 9,700,000 exceeds 9,600,000, so m_duration becomes 10,100,000.
					    m_duration = bufferState.m_sampleTime + timePerFrame;
				    }

				    // Look whether we reached the end of the video:
                    long eosThreshold = m_duration - (long)(1.5 * timePerFrame);
				    // Continuing the example, the threshold is 10,100,000 − 600,000 = 9,500,000,
				    // and the sample at 9,700,000 sets end of stream.
				    if (bufferState.m_sampleTime >= eosThreshold)
				    {
					    m_eosReached = true;
				    }
			    }

		        return bufferState;
		    }
	    }



        /// <summary>
        /// Takes no lock; the caller must own tempBuffer, either because it was just dequeued or
        /// because Flush holds m_lock. The object must not be used after it returns to the pool.
        /// </summary>
        public void ReleaseTempBuffer(TempBuffer tempBuffer)
        {
            m_byteBufferPool.ReleaseBuffer(tempBuffer.m_buffer);

            tempBuffer.m_buffer = null;
            tempBuffer.m_sampleTime = -1;
            tempBuffer.m_size = 0;
            tempBuffer.m_flags = MediaExtractorSampleFlags.None;


            m_tempBufferPool.ReleaseObject(tempBuffer);
        }

        /// <summary>
        /// Each count is a snapshot taken under the lock and can change as soon as it is returned.
        /// </summary>
        public int TempBufferCount
        {
            get
            {
                int count = 0;

                lock (m_lock)
                {
                    count = m_tempBuffers.Count;
                }

                return count;
            }
        }

	    public int InputBufferCount
	    {
		    get
		    {
			    int count = 0;
			    lock (m_lock)
			    {
				    count = m_availableInputBufferIndices.Count;
			    }
			    return count;
		    }
	    }

        public int OutputBufferCount
        {
            get
            {
                int count = 0;
                lock (m_lock2)
                {
                    count = m_availableOutputBuffers.Count;
                }
                return count;
            }
        }



        public void SetEosReached()
	    {
		    lock (m_lock)
		    {
                m_eosReached = true;
		    }
	    }

        /// <summary>
        /// Reading both values under one lock gives a consistent pair.
        /// </summary>
        public void GetEosReachedAndMaxSampleTime(out bool eosReached, out long maxSampleTime)
        {
            lock (m_lock)
            {
                eosReached = m_eosReached;
                maxSampleTime = m_maxSampleTime;
            }
        }


        void AddInputBuffer(int inIndex)
        {
            lock (m_lock)
            {
                // The same index must not be recorded twice before a sample consumes it.
                if (m_availableInputBufferIndices.Contains(inIndex))
                {
                    throw new MediaComponentException("UNEXPECTED: m_availableInputBufferIndices.Contains(inIndex)");
                }

                m_availableInputBufferIndices.Add(inIndex);
            }
        }

        // Access the Decoder directly:
        public int DequeueInputBuffer(long timeOutInUSecs)
        {
		    // A negative result means no buffer was ready within the timeout; it is returned to
		    // the caller unchanged and not recorded.
		    int result = (int)m_decoder.DequeueInputBuffer(timeOutInUSecs);
		    if (result >= 0)
		    {
                AddInputBuffer(result);
		    }
		    return result;
	    }


        /// <summary>
        /// Returns the sample time of the oldest queued sample, or -1 when none is queued.
        /// </summary>
        public long PeekTempBufferSampletime()
        {
            lock (m_lock)
            {
                long sampleTime = -1;

                if (m_tempBuffers.Count > 0)
                {
                    sampleTime = m_tempBuffers[0].m_sampleTime;
                }

                return sampleTime;
            }
        }


	    /// <summary>
	    /// Succeeds only when a sample and an input index are both waiting, and then removes the
	    /// oldest of each together. On false nothing is removed, but the out values may still hold
	    /// peeked items, so callers should go by the return value.
	    /// </summary>
	    public bool DequeueTempBufferAndInputBufferIndex(out TempBuffer tempBuffer, out int inputBufferIndex)
	    {
		    lock (m_lock)
		    {               
			    tempBuffer = null;
			    inputBufferIndex = -1;
			    bool result = true;
                if (m_tempBuffers.Count > 0)
                {
                    tempBuffer = m_tempBuffers[0];
                }
                else
			    {
				    result = false;
			    }

                if (m_availableInputBufferIndices.Count > 0)
                {
                    inputBufferIndex = m_availableInputBufferIndices[0];
                }
                else
			    {
				    result = false;
			    }

			    if (result == false)
			    {
				    return false;
			    }

                m_tempBuffers.RemoveAt(0);
                m_availableInputBufferIndices.RemoveAt(0);

			    return true;
		    }
	    }


        /// <summary>
        /// bufferInfo must be the exact object GetBufferInfo returned; it moves from the pool head
        /// into the new entry, and any mismatch or a negative index throws.
        /// </summary>
        public void AddOutputBuffer(int bufferIndex, MediaCodec.BufferInfo bufferInfo)
        {
            lock (m_lock2)
            {
                OutputBufferState outputBuffer = m_outputBufferPool.RequestObject();
                outputBuffer.Init(bufferIndex, bufferInfo);


                if (outputBuffer.m_bufferIndex < 0)
                {
                    throw new MediaComponentException("DecoderState.AddOutputBuffer: outputBuffer.m_bufferIndex =" + outputBuffer.m_bufferIndex);
                }

                if (outputBuffer.m_bufferInfo == null)
                {
                    throw new MediaComponentException("DecoderState.AddOutputBuffer: outputBuffer.m_bufferInfo == null");
                }

                if (m_bufferInfoPool.Count == 0)
                {
                    throw new MediaComponentException("DecoderState.AddOutputBuffer: m_bufferInfoPool.Count == 0");
                }

                MediaCodec.BufferInfo refBufferInfo = m_bufferInfoPool[0];
                if (refBufferInfo != outputBuffer.m_bufferInfo)
                {
                    throw new MediaComponentException("DecoderState.AddOutputBuffer: bufferInfo != outputBuffer.m_bufferInfo");
                }

                m_bufferInfoPool.RemoveAt(0);

                m_availableOutputBuffers.Add(outputBuffer);
            }
        }


        /// <summary>
        /// Returns the oldest output entry without removing it, or null when the queue is empty.
        /// </summary>
        public OutputBufferState PeekOutputBuffer()
        {
            lock (m_lock2)
            {
                if (m_availableOutputBuffers.Count == 0)
                {
                    return null;
                }

                OutputBufferState refOutputBuffer = m_availableOutputBuffers[0];

                return refOutputBuffer;
            }
        }



        /// <summary>
        /// Release is strictly first in, first out: outIndex must match the oldest entry. Its
        /// BufferInfo goes back to the pool before the codec buffer is released.
        /// </summary>
        public void ReleaseOutputBuffer(int outIndex, bool render)
        {
            lock (m_lock2)
            {
                if (m_availableOutputBuffers.Count == 0)
                {
                    throw new MediaComponentException("DecoderState.ReleaseOutputBuffer: m_availableOutputBuffers.Count == 0");
                }

                OutputBufferState refOutputBuffer = m_availableOutputBuffers[0];

                if (refOutputBuffer.m_bufferInfo == null)
                {
                    throw new MediaComponentException("DecoderState.ReleaseOutputBuffer: outputBuffer.m_bufferInfo == null");
                }


                if (outIndex != refOutputBuffer.m_bufferIndex)
                {
                    throw new MediaComponentException("DecoderState.ReleaseOutputBuffer: ");
                }


                m_bufferInfoPool.Add(refOutputBuffer.m_bufferInfo);
                m_decoder.ReleaseOutputBuffer(outIndex, render);

                m_availableOutputBuffers.RemoveAt(0);

                ReleaseOutputBuffer(refOutputBuffer);
            }
        }


        /// <summary>
        /// Resets the entry and returns it to the pool; it does not remove the entry from
        /// m_availableOutputBuffers.
        /// </summary>
        void ReleaseOutputBuffer(OutputBufferState outputBuffer)
        {
            outputBuffer.m_bufferIndex = -1;
            outputBuffer.m_bufferInfo = null;
            outputBuffer.m_offset = 0;
            m_outputBufferPool.ReleaseObject(outputBuffer);
        }



        /// <summary>
        /// Pools every queued entry but leaves the list intact, so callers must clear it
        /// afterwards, as Flush and RefreshOutputBuffers do.
        /// </summary>
        void ReleaseOutputBuffers()
        {
            for (int i = 0; i < m_availableOutputBuffers.Count; i++)
            {
                OutputBufferState outputBuffer = m_availableOutputBuffers[i];

                ReleaseOutputBuffer(outputBuffer);
            }
        }

        /// <summary>
        /// Re-fetches the output array and drops every pending output entry and free BufferInfo.
        /// </summary>
        public void RefreshOutputBuffers()
        {
            lock (m_lock2)
            {
                m_outputBuffers = m_decoder.GetOutputBuffers();

                ReleaseOutputBuffers();
                m_availableOutputBuffers.Clear();

                m_bufferInfoPool.Clear();
            }
        }



        /// <summary>
        /// Peeks rather than takes: repeated calls before AddOutputBuffer return the same object,
        /// and a new one is created only when the pool is empty.
        /// </summary>
        public MediaCodec.BufferInfo GetBufferInfo()
        {
            lock (m_lock2)
            {
                MediaCodec.BufferInfo bufferInfo = null;
                if (m_bufferInfoPool.Count == 0)
                {
                    bufferInfo = new MediaCodec.BufferInfo();
                    m_bufferInfoPool.Add(bufferInfo);
                }
                else
                {
                    bufferInfo = m_bufferInfoPool[0];
                }

                return bufferInfo;
            }
        }
    }
}
