/*
 * Downloads a playlist, segment or key over HTTP in two phases that share one cancellation source.
 * The constructor starts a GET that completes when the headers arrive. Check polls that GET, grows
 * Content to the announced length, records the content type and any redirect, and reports
 * HeaderReady; after that, DownloadContent starts copying the body into Content. From then on
 * Check reports from the copy task, including partial readiness for chunked segments and initial
 * requests. Cancel and cleanUp stop both phases and wait for them before the response, body stream
 * and Content are released.
 */
namespace VAST.HTTP
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using VAST.Common;
    using VAST.Media;

    internal class HttpRequest : BaseRequest
    {
        /// <summary>
        /// Bytes that must already be written into Content before a chunked segment reports
        /// ContentPartiallyReady.
        /// </summary>
        public const long SegmentChunkSize = 204732;
        private CancellationTokenSource cancellationToken;
        private Task<HttpResponseMessage> requestTask;
        private Task contentTask;
        private Stream intermediateStream;

        public HttpRequest(HttpClient httpClient, int playlistNo, RequestType requestType, Uri uri) : base(httpClient, playlistNo, requestType, uri)
        {
            this.cancellationToken = new CancellationTokenSource();
            // ResponseHeadersRead lets the task complete once the headers are read, leaving the
            // body to be streamed by DownloadContent.
            this.requestTask = httpClient.GetAsync(this.uri, HttpCompletionOption.ResponseHeadersRead, cancellationToken.Token);
        }

        public HttpRequest(HttpClient httpClient, int playlistNo, long segmentNo, Uri uri, bool isChunked) : base(httpClient, playlistNo, segmentNo, uri, isChunked)
        {
            this.cancellationToken = new CancellationTokenSource();
            this.requestTask = httpClient.GetAsync(this.uri, HttpCompletionOption.ResponseHeadersRead, cancellationToken.Token);
        }

        public HttpRequest(HttpClient httpClient, int playlistNo, string encKeyUri, Uri uri) : base(httpClient, playlistNo, encKeyUri, uri)
        {
            this.cancellationToken = new CancellationTokenSource();
            this.requestTask = httpClient.GetAsync(this.uri, HttpCompletionOption.ResponseHeadersRead, cancellationToken.Token);
        }

        public override HttpStatusCode StatusCode
        {
            get
            {
                // Reading Result blocks until the headers arrive, and rethrows inside an
                // AggregateException if the request was cancelled or failed.
                return (requestTask != null && requestTask.Result != null) ? requestTask.Result.StatusCode : 0;
            }
        }

        public override ulong ContentLength
        {
            get
            {
                return (requestTask != null && requestTask.Result != null && requestTask.Result.Content.Headers.ContentLength.HasValue) ?
                    (ulong)requestTask.Result.Content.Headers.ContentLength.Value : 0;
            }
        }

        /// <summary>
        /// Nothing is done when the header request has ended and either no copy was started or the
        /// copy has also ended. Otherwise both tasks are cancelled and polled every millisecond
        /// until they settle.
        /// </summary>
        public override void Cancel()
        {
            if(requestTask!=null)
            {
                if (requestTask.IsCompleted || requestTask.IsFaulted || requestTask.IsCanceled)
                {
                    if(contentTask!=null)
                    {
                        if (contentTask.IsCompleted || contentTask.IsFaulted || contentTask.IsCanceled)
                            return;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            if (this.cancellationToken != null && !this.cancellationToken.IsCancellationRequested)
            {
                this.cancellationToken.Cancel();
                while (!requestTask.IsCanceled && !requestTask.IsCompleted && !requestTask.IsFaulted)
                    System.Threading.Tasks.Task.Delay(1).Wait();
                if (contentTask != null)
                {
                    // The partly copied body is cut to zero length before waiting for the copy to
                    // stop.
                    Content.SetLength(0L);
                    while (!contentTask.IsCanceled && !contentTask.IsCompleted)
                    {
                        // A faulted copy ends the wait immediately.
                        if (contentTask.IsFaulted)
                            return;
                        System.Threading.Tasks.Task.Delay(1).Wait();
                    }
                }
            }
        }

        public override State Check()
        {
            if (contentTask == null)
            {
                // Before any copy starts, a cancelled or failed header request is an error, as is
                // a completed one whose Content is already gone.
                if (requestTask.IsCanceled || requestTask.IsFaulted || (requestTask.IsCompleted && (Content == null || Content.IsDisposed)))
                {
                    this.HaveError = true;
                    return State.Error;
                }
                if (requestTask.IsCompleted)
                {
                    HttpResponseMessage _response = requestTask.Result;
                    // Statuses below 400 count as a usable response; 400 and above fall through to
                    // Error.
                    if (_response != null && (int)_response.StatusCode < 400)
                    {
                        if (_response.Content.Headers.ContentLength.HasValue)
                        {
                            var length = _response.Content.Headers.ContentLength.Value;
                            // Content is grown only when the announced length exceeds its current
                            // length and stays below the big allocator's total capacity,
                            // BufferCount times BufferSize; otherwise it keeps its current size.
                            if (length>Content.Length && length<MediaGlobal.BigAllocator.BufferCount * MediaGlobal.BigAllocator.BufferSize)
                            {
                                var buffersToGet = length - Content.Length;
                                while (buffersToGet > 0)
                                {
                                    PacketBuffer b = null;
                                    // The buffer class follows the shortfall. For example, a
                                    // shortfall above the small size but within the normal size
                                    // adds one normal buffer, and the shortfall is then recomputed
                                    // from the header length.
                                    if (buffersToGet > MediaGlobal.Allocator.BufferSize)
                                    {
                                        b = MediaGlobal.BigAllocator.LockBuffer();
                                    }
                                    else if (buffersToGet > MediaGlobal.SmallAllocator.BufferSize)
                                    {
                                        b = MediaGlobal.Allocator.LockBuffer();
                                    }
                                    else
                                    {
                                        b = MediaGlobal.SmallAllocator.LockBuffer();
                                    }
                                    b.ActualSize = b.Size;
                                    this.Content.Append(b, 0, b.ActualSize);
                                    b.Release();
                                    buffersToGet = _response.Content.Headers.ContentLength.Value - Content.Length;
                                }
                                this.Content.Position = 0L;
                            }
                        }
                        if (_response.Content.Headers.ContentType != null && !string.IsNullOrEmpty (_response.Content.Headers.ContentType.MediaType))
                        {
                            this.ContentType = _response.Content.Headers.ContentType.MediaType;
                        }
                        // HttpClient updates the request message's URI when it follows a redirect,
                        // so a differing string means the body comes from another address, which
                        // is kept in RedirectUri.
                        var finalUri = _response.RequestMessage.RequestUri.ToString();
                        if (this.uri.ToString() != finalUri)
                        {
                            this.RedirectUri = finalUri;
                        }
                        return State.HeaderReady;
                    }
                    this.HaveError = true;
                    return State.Error;
                }
            }
            else
            {
                // Once the copy exists, only a copy that ran to completion yields ContentReady.
                if (contentTask.IsCanceled || contentTask.IsCompleted || contentTask.IsFaulted)
                {
                    if(contentTask.IsCanceled || contentTask.IsFaulted)
                    {
                        this.HaveError = true;
                        return State.Error;
                    }
                    else
                    {
                        return State.ContentReady;
                    }
                }
                else if (Content != null)
                {
                    // Position advances as the copy writes, so it counts the bytes received. A
                    // chunked segment becomes partially ready at SegmentChunkSize bytes, and an
                    // initial request at 50 KiB (51,200 bytes).
                    if (isChunked && Content.Position >= SegmentChunkSize)
                    {
                        return State.ContentPartiallyReady;
                    }
                    else if ((this.RequestType == RequestType.RequestTypeInitial) && (Content.Position >= 50 * 1024))
                    {
                        return State.ContentPartiallyReady;
                    }
                }
            }
            return (this.contentTask == null) ? State.RequestingHeader : State.RequestingContent;
        }

        public override void DownloadContent()
        {
            // Blocks until the headers are available, so it belongs after Check has reported
            // HeaderReady.
            HttpResponseMessage _response = requestTask.Result;
            if (_response != null && (int)_response.StatusCode < 400)
            {
                var contentStream = _response.Content.ReadAsStreamAsync();
                contentStream.Wait();
                this.intermediateStream = contentStream.Result;
                // The copy uses 50 KiB reads and the same token, so Cancel stops it together with
                // the header request.
                this.contentTask = this.intermediateStream.CopyToAsync(Content, 50 * 1024, cancellationToken.Token);
            }
        }

        protected override void cleanUp()
        {
            // Cancelling first stops both tasks before their streams are disposed.
            if (this.cancellationToken != null)
            {
                Cancel();
                this.cancellationToken.Dispose();
                this.cancellationToken = null;
            }
            if (this.intermediateStream != null)
            {
                this.intermediateStream.Dispose();
                this.intermediateStream = null;
            }
            // The response is disposed only when the header task ran to completion, since reading
            // Result of a failed or cancelled task would throw.
            if (this.requestTask != null && this.requestTask.Status == TaskStatus.RanToCompletion && this.requestTask.Result != null)
            {
                this.requestTask.Result.Dispose();
            }
            base.cleanUp();
        }
    }
}
