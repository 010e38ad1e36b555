/*
 * Presents a peer's incoming publication as an IMediaSource. The RTSP session pushes data in
 * through the internal On methods, and these raise the public events. Consumers only listen: Open
 * and Start do nothing, and Discard and SetDesiredOutputType throw. Stop works the other way,
 * raising ForceDisconnect so the session can drop the peer. The state goes from Opening to Started
 * once the session has reported all streams, and to Closed on disconnect. Lifetime is counted with
 * AddRef and Release, starting from one reference.
 */
using System;
using System.Collections.Generic;
using System.Net;
using VAST.Common;
using VAST.Media;
using VAST.Network;

namespace VAST.RTSP
{
    /// <summary>
    /// The media a peer publishes to this server (RTSP ANNOUNCE and RECORD), as a media source:
    /// the session reports the streams and samples it receives, the owner of the publishing
    /// point reads them from the NewStream and NewSample events.
    /// </summary>
    public class RtspPublisherSource : IMediaSource, INetworkEndPoint
    {
        /// <summary>
        /// Volatile so reads through State see the latest value written by setState, whichever
        /// thread the session calls it from.
        /// </summary>
        private volatile MediaState state = MediaState.Opening;
        /// <summary>
        /// Starts at one for the creator's reference, so the first unmatched Release reaches zero
        /// and disposes.
        /// </summary>
        private int refCount = 1;

        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<NewStreamEventArgs> NewStream;
        public event EventHandler<NewSampleEventArgs> NewSample;
        public event EventHandler<MediaState> StateChanged;

        internal event EventHandler ForceDisconnect;

        #region INetworkEndPoint

        /// <summary>
        /// Set by the PeerModeDetermined handler to take the publication.
        /// </summary>
        public bool Accept { get; set; }

        public string PublishingPoint { get; set; }

        public string ReceivedUri { get; set; }

        public IPEndPoint EndPoint { get; internal set; }

        public ExtendedSocketError SocketError { get; internal set; }

        #endregion

        #region IMediaSource

        public Guid UniqueId { get; set; }

        public string Uri
        {
            // The URI is the one received from the peer and cannot be assigned from outside.
            get { return ReceivedUri; }
            set { throw new NotSupportedException("Setting URI is not supported"); }
        }

        public MediaState State { get { return state; } }

        public bool IsNetworkSource { get { return true; } }

        /// <summary>
        /// Zero until the session assigns Streams, which it does just before raising NewStream for
        /// each index.
        /// </summary>
        public int StreamCount { get { return Streams == null ? 0 : Streams.Count; } }

        public List<MediaType> Streams { get; set; }

        public bool IsDisposed { get; private set; }

        public void Open()
        {
        }

        public void Start()
        {
        }

        /// <summary>
        /// Asks the session to drop the publisher.
        /// </summary>
        public void Stop()
        {
            ForceDisconnect?.Invoke(this, EventArgs.Empty);
        }

        public MediaType GetMediaType(int streamIndex)
        {
            // Throws for an index outside Streams, and also before the session has assigned
            // Streams.
            return Streams[streamIndex];
        }

        public void Discard(Dictionary<int, bool> values)
        {
            throw new NotSupportedException("Discarding published streams is not supported");
        }

        public void SetDesiredOutputType(int streamIndex, MediaType mediaType)
        {
            throw new NotSupportedException("Output types of published streams are fixed");
        }

        public void AddRef()
        {
            System.Threading.Interlocked.Increment(ref refCount);
        }

        public void Release()
        {
            // Only the call that brings the count to exactly zero disposes, and Dispose only sets
            // IsDisposed.
            if (System.Threading.Interlocked.Decrement(ref refCount) == 0)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        #endregion

        #region Session side

        internal void OnNewStream(int streamIndex, MediaType mediaType)
        {
            // Raised once per stream index, in index order, before OnStart moves the state to
            // Started.
            NewStream?.Invoke(this, new NewStreamEventArgs() { StreamIndex = streamIndex, MediaType = mediaType });
        }

        internal void OnStart()
        {
            setState(MediaState.Started);
        }

        internal void OnSample(PacketBuffer sample)
        {
            NewSample?.Invoke(this, new NewSampleEventArgs() { Sample = sample });
        }

        internal void OnError(string errorDescription)
        {
            // Every error reported by the session is marked critical.
            Error?.Invoke(this, new ErrorEventArgs() { ErrorDescription = errorDescription, IsCritical = true });
        }

        internal void OnDisconnect()
        {
            // Closed is applied once; a repeated disconnect, or a state already ordered at or
            // after Closed, raises no further StateChanged.
            if (state < MediaState.Closed)
            {
                setState(MediaState.Closed);
            }
        }

        private void setState(MediaState value)
        {
            // The field is written before handlers run, so a handler reading State sees the new
            // value.
            state = value;
            StateChanged?.Invoke(this, value);
        }

        #endregion
    }
}
