using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VAST.Common;

namespace VAST.Media
{
    /// <summary>
    /// A client that plays media from a network source. Connect opens it (Connected), the
    /// streams come with MediaParsed, StartBuffering has it keep the samples of the streams not
    /// discarded, and after Play they are read per stream with GetMediaSample(Async). Errors come
    /// as text through Error.
    /// </summary>
    public abstract class PlaybackClient : IDisposable
    {
        /// <summary>
        /// Samples kept per stream before the oldest are dropped, when nobody reads.
        /// </summary>
        private const int MaxQueuedSamples = 1000;

        private object syncObject = new object();
        private List<MediaType> streams = new List<MediaType>();
        private List<bool> discarded = new List<bool>();
        private List<Queue<PacketBuffer>> queues = new List<Queue<PacketBuffer>>();
        private List<SemaphoreSlim> available = new List<SemaphoreSlim>();
        private volatile bool buffering = false;
        private volatile bool playing = false;
        private volatile bool disposed = false;

        public event EventHandler Connected;
        public event EventHandler MediaParsed;
        public event EventHandler<string> Error;

        public int StreamCount
        {
            get
            {
                lock (syncObject)
                {
                    return streams.Count;
                }
            }
        }

        /// <summary>
        /// The media type of a stream; its Metadata["StreamIndex"] is the index of its samples.
        /// </summary>
        public MediaType GetStreamMediaType(int streamIndex)
        {
            lock (syncObject)
            {
                return streams[streamIndex];
            }
        }

        public abstract void Connect();

        /// <summary>
        /// One flag per stream, in stream order; true drops the stream's samples.
        /// </summary>
        public void DiscardStream(List<bool> values)
        {
            lock (syncObject)
            {
                for (int i = 0; i < values.Count && i < discarded.Count; i++)
                {
                    discarded[i] = values[i];
                    if (values[i])
                    {
                        clear(i);
                    }
                }
            }
        }

        public void StartBuffering()
        {
            buffering = true;
        }

        public void Play()
        {
            buffering = true;
            playing = true;
            lock (syncObject)
            {
                for (int i = 0; i < available.Count; i++)
                {
                    if (queues[i].Count > 0)
                    {
                        available[i].Release();
                    }
                }
            }
        }

        /// <summary>
        /// The next sample of the stream, owned by the caller; null if none is ready.
        /// </summary>
        public PacketBuffer GetMediaSample(int streamIndex)
        {
            if (!playing || disposed)
            {
                return null;
            }
            lock (syncObject)
            {
                if (streamIndex < 0 || streamIndex >= queues.Count || queues[streamIndex].Count == 0)
                {
                    return null;
                }
                return queues[streamIndex].Dequeue();
            }
        }

        /// <summary>
        /// Waits up to a tenth of a second for the next sample of the stream; null if none came.
        /// </summary>
        public async Task<PacketBuffer> GetMediaSampleAsync(int streamIndex)
        {
            SemaphoreSlim semaphore;
            lock (syncObject)
            {
                semaphore = streamIndex >= 0 && streamIndex < available.Count ? available[streamIndex] : null;
            }
            if (semaphore == null)
            {
                await Task.Delay(100);
                return null;
            }
            await semaphore.WaitAsync(100);
            return GetMediaSample(streamIndex);
        }

        #region For the protocol clients

        protected void OnConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the streams and raises MediaParsed.
        /// </summary>
        protected void OnMediaParsed(List<MediaType> mediaTypes)
        {
            lock (syncObject)
            {
                for (int i = 0; i < queues.Count; i++)
                {
                    clear(i);
                }
                streams = new List<MediaType>();
                discarded = new List<bool>();
                queues = new List<Queue<PacketBuffer>>();
                available = new List<SemaphoreSlim>();
                for (int i = 0; i < mediaTypes.Count; i++)
                {
                    MediaType mediaType = mediaTypes[i].Clone();
                    mediaType.Metadata["StreamIndex"] = i.ToString();
                    streams.Add(mediaType);
                    discarded.Add(false);
                    queues.Add(new Queue<PacketBuffer>());
                    available.Add(new SemaphoreSlim(0));
                }
            }
            MediaParsed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps a sample (adding a reference) while buffering, unless its stream is discarded.
        /// </summary>
        protected void OnSample(PacketBuffer sample)
        {
            if (!buffering || disposed)
            {
                return;
            }
            lock (syncObject)
            {
                int i = sample.StreamIndex;
                if (i < 0 || i >= queues.Count || discarded[i])
                {
                    return;
                }
                sample.AddRef();
                queues[i].Enqueue(sample);
                if (queues[i].Count > MaxQueuedSamples)
                {
                    queues[i].Dequeue().Release();
                }
                if (playing)
                {
                    available[i].Release();
                }
            }
        }

        protected void OnError(string errorDescription)
        {
            Error?.Invoke(this, errorDescription);
        }

        #endregion

        public virtual void Dispose()
        {
            disposed = true;
            lock (syncObject)
            {
                for (int i = 0; i < queues.Count; i++)
                {
                    clear(i);
                    available[i].Release();
                }
            }
        }

        private void clear(int streamIndex)
        {
            while (queues[streamIndex].Count > 0)
            {
                queues[streamIndex].Dequeue().Release();
            }
        }
    }
}
