/*
 * Serves a playlist, segment or key request from the local file system by copying the file
 * asynchronously into the pooled Content stream. Each constructor opens the file, grows Content to
 * cover its length and starts the copy. Any exception there is swallowed and leaves the file or
 * the copy task null, which Check turns into Error. Check then maps the copy task's status to a
 * state, and cleanUp cancels the copy before closing the file and the stream.
 */
namespace VAST.HTTP
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using VAST.Common;
    using VAST.Media;

    internal class FileRequest : BaseRequest
    {
        private FileStream sourceFile;
        private CancellationTokenSource cancellationToken;
        private Task contentTask;
        public FileRequest(System.Net.Http.HttpClient httpClient, int playlistNo, RequestType requestType, Uri uri) : base(httpClient, playlistNo, requestType, uri)
        {
            try
            {
                sourceFile = File.OpenRead(uri.LocalPath);
                checkStreamSize();
                cancellationToken = new CancellationTokenSource();
                // The file length doubles as the copy buffer size, so the whole file can arrive in
                // a single read. An empty file gives a size of 0, which CopyToAsync rejects, so
                // the constructor ends in the catch with no task.
                contentTask = sourceFile.CopyToAsync(Content, (int)sourceFile.Length, cancellationToken.Token);
            }
            catch
            {
            }
        }

        public FileRequest(System.Net.Http.HttpClient httpClient, int playlistNo, long segmentNo, Uri uri, bool isChunked) : base(httpClient, playlistNo, segmentNo, uri, isChunked)
        {
            try
            {
                // Chunked delivery is forced off for files, whatever the caller passed.
                this.isChunked = false;
                sourceFile = File.OpenRead(uri.LocalPath);
                checkStreamSize();
                cancellationToken = new CancellationTokenSource();
                contentTask = sourceFile.CopyToAsync(Content, (int)sourceFile.Length, cancellationToken.Token);
            }
            catch
            {
            }
        }

        public FileRequest(System.Net.Http.HttpClient httpClient, int playlistNo, string encKeyUri, Uri uri) : base(httpClient, playlistNo, encKeyUri, uri)
        {
            try
            {
                sourceFile = File.OpenRead(uri.LocalPath);
                checkStreamSize();
                cancellationToken = new CancellationTokenSource();
                contentTask = sourceFile.CopyToAsync(Content, (int)sourceFile.Length, cancellationToken.Token);
            }
            catch
            {
            }
        }

        public override ulong ContentLength
        {
            get
            {
                // Zero when the file failed to open.
                return (sourceFile != null) ? (ulong)sourceFile.Length : 0;
            }
        }

        /// <summary>
        /// Returns at once if setup failed, the copy has already ended or cancellation was already
        /// requested. Otherwise it cancels and spins without sleeping until the copy task settles,
        /// which blocks the caller.
        /// </summary>
        public override void Cancel()
        {
            if (contentTask == null || cancellationToken == null)
                return;
            if (contentTask.IsCompleted || contentTask.IsFaulted || contentTask.IsCanceled)
                return;
            if (cancellationToken != null && !cancellationToken.IsCancellationRequested)
            {
                cancellationToken.Cancel();
                while (!contentTask.IsCanceled && !contentTask.IsCompleted && !contentTask.IsFaulted)
                {
                }
            }
        }

        public override State Check()
        {
            // A null file means opening failed; a null task with an open file means setup threw
            // after opening.
            if (sourceFile == null || contentTask == null)
            {
                HaveError = true;
                return State.Error;
            }
            // A cancelled or faulted task also has IsCompleted set, so only a task that ran to
            // completion returns ContentReady here and the error branch below handles the rest.
            if (contentTask.Status == TaskStatus.RanToCompletion)
            {
                return State.ContentReady;
            }
            if (contentTask.IsCanceled || contentTask.IsFaulted)
            {
                HaveError = true;
                return State.Error;
            }
            return State.RequestingContent;
        }

        /// <summary>
        /// The copy already started in the constructor, so nothing remains to begin here.
        /// </summary>
        public override void DownloadContent()
        {
        }

        protected override void cleanUp()
        {
            // Cancel runs before the file is disposed, so the copy is no longer reading it;
            // Content goes last, in the base class.
            if (cancellationToken!=null)
            {
                Cancel();
                cancellationToken.Dispose();
                cancellationToken = null;
            }

            if (sourceFile != null)
            {
                sourceFile.Dispose();
                sourceFile = null;
            }

            base.cleanUp();
        }

        /// <summary>
        /// Appends pooled buffers until Content's length reaches the file length, choosing the
        /// buffer class by the shortfall. For example, a shortfall above the small size but within
        /// the normal size adds one normal buffer; the shortfall is then recomputed, and the loop
        /// stops at zero or below.
        /// </summary>
        private void checkStreamSize()
        {
            if (sourceFile != null && sourceFile.Length>Content.Length)
            {
                var buffersToGet = sourceFile.Length - Content.Length;
                while (buffersToGet>0)
                {
                    PacketBuffer b = null;
                    if (buffersToGet>MediaGlobal.Allocator.BufferSize)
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
                    buffersToGet = sourceFile.Length - Content.Length;
                }
                // Rewinds so the copy writes from the start of the buffers.
                this.Content.Position = 0L;
            }
        }
    }
}
