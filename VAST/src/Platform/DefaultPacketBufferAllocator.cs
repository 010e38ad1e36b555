using System;
using System.Collections.Generic;
using VAST.Common;

namespace VAST.Platform
{
    /// <summary>
    /// A pool of managed packet buffers of one size. A buffer taken by LockBuffer comes back to
    /// the pool when its last reference is released. An empty pool makes a new buffer, so
    /// BufferCount grows with demand.
    /// </summary>
    internal class DefaultPacketBufferAllocator : PacketBufferAllocator
    {
        private Stack<PacketBuffer> freeBuffers = new Stack<PacketBuffer>();
        private int bufferSize;
        private int bufferCount;
        private PacketBufferAllocatorParameters parameters;

        public DefaultPacketBufferAllocator(int bufferSize, int bufferCount, PacketBufferAllocatorParameters parameters = null)
        {
            this.parameters = parameters;
            Reallocate(bufferSize, bufferCount);
        }

        public int BufferSize
        {
            get { return bufferSize; }
        }

        public int BufferCount
        {
            get { return bufferCount; }
        }

        public int FreeBufferCount
        {
            get
            {
                lock (this)
                {
                    return freeBuffers.Count;
                }
            }
        }

        public float MaxGrowth { get; set; }

        public void Reallocate(int bufferSize, int bufferCount)
        {
            lock (this)
            {
                this.bufferSize = bufferSize;
                this.bufferCount = bufferCount;
                freeBuffers.Clear();
                for (int i = 0; i < bufferCount; i++)
                {
                    freeBuffers.Push(Resolver.Current.CreatePacketBuffer(this, bufferSize, parameters));
                }
            }
        }

        public PacketBuffer LockBuffer()
        {
            PacketBuffer buffer;
            lock (this)
            {
                if (freeBuffers.Count > 0)
                {
                    buffer = freeBuffers.Pop();
                }
                else
                {
                    buffer = Resolver.Current.CreatePacketBuffer(this, bufferSize, parameters);
                    bufferCount++;
                }
            }
            buffer.AddRef();
            return buffer;
        }

        public void ReleaseBuffer(PacketBuffer buffer, int usedSize)
        {
            lock (this)
            {
                // Buffers of an earlier size (before Reallocate) are dropped.
                if (buffer.Size == bufferSize)
                {
                    freeBuffers.Push(buffer);
                }
            }
        }
    }
}
