/*
 * Represents one download of a playlist, segment or encryption key, and picks a local-file or an
 * HTTP implementation from the URI. Every constructor records the identifying fields, stamps the
 * start time with MediaTime and wraps a pooled buffer from one of the shared allocators in the
 * PacketBufferStream that receives the body. Subclasses report progress through Check using the
 * State values. Dispose hands off to cleanUp, which subclasses extend before the base releases
 * Content.
 */
namespace VAST.HTTP
{
    using System;
    using System.Net;
    using System.Net.Http;
    using VAST.Common;
    using VAST.Media;

    internal abstract class BaseRequest : IDisposable
    {
        /// <summary>
        /// Progress stages reported by Check. HttpRequest passes through the header states first,
        /// while FileRequest only reports RequestingContent, ContentReady or Error.
        /// </summary>
        public enum State
        {
            RequestingHeader,
            HeaderReady,
            RequestingContent,
            ContentPartiallyReady,
            ContentReady,
            Error
        }

        protected Uri uri;
        /// <summary>
        /// Set only by the segment constructor; HttpRequest reads it to report partially ready
        /// chunked segments.
        /// </summary>
        protected bool isChunked;

        public abstract void Cancel();
        public abstract State Check();
        public abstract void DownloadContent();

        /// <summary>
        /// File and UNC URIs are read from disk; every other URI goes over HTTP with the shared
        /// client.
        /// </summary>
        public static BaseRequest Create(HttpClient httpClient, int playlistNo, RequestType requestType, Uri uri)
        {
            if (uri.IsFile || uri.IsUnc)
            {
                return new FileRequest(httpClient, playlistNo, requestType, uri);
            }
            else
            {
                return new HttpRequest(httpClient, playlistNo, requestType, uri);
            }
        }

        /// <summary>
        /// Segment overload: the segment number and chunked flag travel on to the subclass
        /// constructor.
        /// </summary>
        public static BaseRequest Create(HttpClient httpClient, int playlistNo, long segmentNo, Uri uri, bool isChunked)
        {
            if(uri.IsFile || uri.IsUnc)
            {
                return new FileRequest(httpClient, playlistNo, segmentNo, uri, isChunked);
            }
            else
            {
                return new HttpRequest(httpClient, playlistNo, segmentNo, uri, isChunked);
            }

        }

        public static BaseRequest Create(HttpClient httpClient, int playlistNo, string encKeyUri, Uri uri)
        {
            if (uri.IsFile || uri.IsUnc)
            {
                return new FileRequest(httpClient, playlistNo, encKeyUri, uri);
            }
            else
            {
                return new HttpRequest(httpClient, playlistNo, encKeyUri, uri);
            }
        }

        protected BaseRequest(HttpClient httpClient, int playlistNo, RequestType requestType, Uri uri)
        {
            this.PlaylistNo = playlistNo;
            this.RequestType = requestType;
            // -1 marks a request that is not tied to a segment; only the segment constructor
            // stores a real number.
            this.SegmentNo = -1;
            this.uri = uri;
            Started = MediaTime.Get();
            PacketBuffer b = null;
            // Playlist index requests get a normal buffer, key requests a small one, and initial
            // and segment requests a big one.
            switch (requestType)
            {
                case RequestType.RequestTypeInitial:
                    b = MediaGlobal.BigAllocator.LockBuffer();
                    break;
                case RequestType.RequestTypeIndex:
                    b = MediaGlobal.Allocator.LockBuffer();
                    break;
                case RequestType.RequestTypeSegment:
                    b = MediaGlobal.BigAllocator.LockBuffer();
                    break;
                case RequestType.RequestTypeEncryptionKey:
                    b = MediaGlobal.SmallAllocator.LockBuffer();
                    break;
            }
            // Marking the whole buffer as used makes Content start at the full buffer length. The
            // subclasses compare that length with the expected body size before appending more
            // buffers.
            b.ActualSize = b.Size;
            this.Content = new PacketBufferStream(b);
            // Releases the lock taken here once the buffer has been handed to the stream.
            b.Release();
        }

        protected BaseRequest(HttpClient httpClient, int playlistNo, long segmentNo, Uri uri, bool isChunked)
        {
            PlaylistNo = playlistNo;
            RequestType = RequestType.RequestTypeSegment;
            this.SegmentNo = segmentNo;
            this.uri = uri;
            Started = MediaTime.Get();
            this.isChunked = isChunked;
            var b = MediaGlobal.BigAllocator.LockBuffer();
            b.ActualSize = b.Size;
            this.Content = new PacketBufferStream(b);
            b.Release();
        }

        protected BaseRequest(HttpClient httpClient, int playlistNo, string encKeyUri, Uri uri)
        {
            PlaylistNo = playlistNo;
            RequestType = RequestType.RequestTypeEncryptionKey;
            SegmentNo = -1;
            EncKeyUri = encKeyUri;
            this.uri = uri;
            Started = MediaTime.Get();
            PacketBuffer b = MediaGlobal.SmallAllocator.LockBuffer();
            b.ActualSize = b.Size;
            this.Content = new PacketBufferStream(b);
            b.Release();
        }

        public int PlaylistNo { get; protected set; }

        public RequestType RequestType { get; protected set; }

        public long SegmentNo { get; protected set; }

        public string EncKeyUri { get; protected set; }

        public string RedirectUri { get; protected set; }

        public bool HaveError { get; protected set; }

        public virtual HttpStatusCode StatusCode { get { return 0; } }
        public virtual ulong ContentLength { get { return 0; } }
        public string ContentType { get; protected set; }

        public PacketBufferStream Content { get; set; }

        public long Started { get; protected set; }


        public void Dispose()
        {
            cleanUp();
        }

        /// <summary>
        /// Nulling Content after disposal makes repeated Dispose calls harmless.
        /// </summary>
        protected virtual void cleanUp()
        {
            if (Content != null)
            {
                Content.Dispose();
                Content = null;
            }
        }
    }
}
