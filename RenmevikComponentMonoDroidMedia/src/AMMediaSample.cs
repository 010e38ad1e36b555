/*
 * Provides a pooled, reference-counted media sample that carries a byte buffer, its used length
 * and its timestamps. Init fills a sample taken from an ObjectPool and takes the first reference,
 * and consumers add more with AddRef. The Release that brings the count to zero hands the byte
 * buffer back to its ByteBufferPool and the sample back to its ObjectPool. Both pool references
 * are cleared at that point, so a reused sample needs fresh ones from Init.
 */
using System;

using AM = Android.Media;

using Android.Graphics;
using Java.Nio;
using Uri = Android.Net.Uri;
using Color = Android.Graphics.Color;
using AView = Android.Views;
using Renmevik.Component.Media;


using ADrawable = Android.Graphics.Drawables;
using Matrix = Android.Graphics.Matrix;
using Java.Interop;
using Renmevik.Common;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
    public class AMMediaSample : IMediaSample
    {
        /// <summary>
        /// Each instance takes the next value of the shared static counter when it is constructed,
        /// so a sample keeps the same value across pooled reuse.
        /// </summary>
        private int __AAID = g_nextId++;

        private static int g_nextId = 0;

        private int m_refCount;
        private ObjectPool<AMMediaSample> m_pool;

        private ByteBufferPool m_byteBufferPool;

        private byte[] m_buffer;
        private int m_length;

        private long m_decodeTimeStamp;
        private long m_presentationTimeStamp;
        private long m_duration;

        private object m_lockObject = new object();

        public AMMediaSample()
        {
        }

        public int RefCount
        {
            get
            {
                return m_refCount;
            }
        }

        public void AddRef()
        {
            System.Threading.Interlocked.Increment(ref m_refCount);
        }

        public void Release()
        {
            lock (m_lockObject)
            {
                int newRefCount = System.Threading.Interlocked.Decrement(ref m_refCount);
                // Only the step to exactly zero releases, e.g. Init gives 1, AddRef gives 2, and
                // the second Release brings it to 0 and triggers the hand-back once.
                if (newRefCount == 0)
                {
                    if (m_byteBufferPool != null)
                    {
                        // The buffer goes back before the sample itself, because once the sample
                        // is in the ObjectPool another caller may Init it with a new buffer.
                        m_byteBufferPool.ReleaseBuffer(m_buffer);
                        m_byteBufferPool = null;
                    }
                    m_buffer = null;
                    if (m_pool != null)
                    {
                        m_pool.ReleaseObject(this);
                        m_pool = null;
                    }
                }
                if (newRefCount < 0)
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public void Init(ObjectPool<AMMediaSample> pool, ByteBufferPool byteBufferPool,
            long pts, long dts, long duration, byte[] buffer, int length)
        {
            lock (m_lockObject)
            {
                // Init counts as the first reference, so the caller owes one Release; the pools
                // and buffer are set under the same lock that Release uses.
                AddRef();
                m_pool = pool;
                m_byteBufferPool = byteBufferPool;
                m_buffer = buffer;
                m_length = length;
                m_presentationTimeStamp = pts;
                m_decodeTimeStamp = dts;
                m_duration = duration;
            }
        }

        public long DecodeTimeStamp
        {
            get
            {
                return m_decodeTimeStamp;
            }
        }

        public long PresentationTimeStamp
        {
            get
            {
                return m_presentationTimeStamp;
            }
        }

        public long Duration
        {
            get
            {
                return m_duration;
            }
        }

        public byte[] Buffer
        {
            get
            {
                return m_buffer;
            }
        }

        public int Length
        {
            get
            {
                return m_length;
            }
        }
    }
}
