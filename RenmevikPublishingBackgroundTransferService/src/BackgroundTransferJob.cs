/*
 * A job is set up by Assign, which stores the endpoints and marks it Ready, and Enqueue marks it
 * queued. DoWorkInternal, the override run by the base worker, picks Download or Upload and passes
 * it to RetryOnExceptionType with IsNetworkException as the filter. Both directions push their
 * bytes through Copy, which checks for a user request on each buffer and raises Progress to at
 * most 0.99. Only a run that ends without an exception sets Progress to 1. One static HttpClient
 * serves every job.
 */
using System;
using System.IO;
using System.Net.Http;
using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// Moves one file over HTTP: a download GETs Source into the file Target (a Source on the
    /// device is copied), an upload PUTs the file Source to Target. Progress follows the bytes moved; network faults are retried.
    /// </summary>
    public class BackgroundTransferJob : PublishingJobImp, IBackgroundTransferJob
    {
        public BackgroundTransferJob(Guid sessionId, BackgroundTransferDirection direction)
            : base(sessionId)
        {
            m_direction = direction;
            // One attempt by default, so a network fault is not retried unless the caller raises
            // this.
            MaxAttemptsOnNetworkFault = 1;
        }

        #region IBackgroundTransferJob Members
        public string Source { get; private set; }
        public string Target { get; private set; }
        public IBackgroundTransferCredentials Credentials { get; set; }
        public int MaxAttemptsOnNetworkFault { get; set; }

        public void Assign(string source, string target)
        {
            // Reassigning an idle job resets it to Ready, so a finished or failed job can run
            // again with new endpoints.
            if (IsAlive)
                throw new InvalidOperationException("A running transfer can't be assigned again.");
            Source = source;
            Target = target;
            State = BackgroundWorkerState.Ready;
        }
        #endregion

        public BackgroundTransferDirection Direction
        {
            get { return m_direction; }
        }

        internal void Enqueue()
        {
            State = BackgroundWorkerState.Enqueued;
        }

        protected override void DoWorkInternal()
        {
            // This check runs before the retry loop, so a missing upload file fails once with
            // MissingFile instead of being attempted again.
            if (m_direction == BackgroundTransferDirection.Upload && !File.Exists(Source))
                throw new BackgroundTransferException(BackgroundTransferExceptionCode.MissingFile, "File to upload not found: " + Source);
            // The cast gives the conditional a delegate type. Math.Max makes 0 or a negative value
            // still run once.
            RetryOnExceptionType(m_direction == BackgroundTransferDirection.Download ? (Action)Download : Upload,
                IsNetworkException, null, System.Math.Max(1, MaxAttemptsOnNetworkFault));
            // Copy holds progress at 0.99, so the job reaches 1 only here, after the transfer
            // returned without an exception.
            Progress = 1;
        }

        private void Download()
        {
            // A file of the device (a path or a file address) is copied.
            Uri source;
            // LocalPath turns a file address back into a path that File can open. The file's
            // Length lets Copy report progress.
            if (Uri.TryCreate(Source, UriKind.Absolute, out source) && source.IsFile)
            {
                using (Stream input = File.OpenRead(source.LocalPath))
                    WriteTarget(input, input.Length);
                return;
            }
            using (var request = new HttpRequestMessage(HttpMethod.Get, Source))
            {
                if (Credentials != null)
                    Credentials.Apply(request);
                // ResponseHeadersRead returns once the headers arrive, so the body streams through
                // Copy instead of being buffered whole in memory. GetResult blocks to keep the job
                // synchronous.
                using (HttpResponseMessage response = s_httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                {
                    // A failing status throws before any byte reaches the .part file, so an
                    // existing target is left untouched.
                    response.EnsureSuccessStatusCode();
                    // ContentLength is null when the server sends no length. Copy then moves the
                    // bytes without raising Progress.
                    using (Stream input = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                        WriteTarget(input, response.Content.Headers.ContentLength);
                }
            }
        }

        /// <summary>
        /// Writes a download beside the target as "TARGET.part", moved in place when complete.
        /// </summary>
        private void WriteTarget(Stream input, long? length)
        {
            // A bare file name has an empty folder, so nothing is created for it.
            string folder = Path.GetDirectoryName(Target);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            // A failed or cancelled copy leaves only the .part file, never a truncated target.
            // File.Create truncates it again on the next attempt.
            string partial = Target + ".part";
            using (Stream output = File.Create(partial))
                Copy(input, output, length);
            // Overwrite is true, so a target left by an earlier transfer is replaced.
            File.Move(partial, Target, true);
        }

        private void Upload()
        {
            // The file is opened on each attempt, so a retry reads it again from the start.
            using (Stream input = File.OpenRead(Source))
            using (var content = new ProgressContent(input, this))
            using (var request = new HttpRequestMessage(HttpMethod.Put, Target) { Content = content })
            {
                if (Credentials != null)
                    Credentials.Apply(request);
                using (HttpResponseMessage response = s_httpClient.SendAsync(request).GetAwaiter().GetResult())
                {
                    // 401 and 403 are turned into ServerRefused before EnsureSuccessStatusCode, so
                    // they raise the transfer's own exception rather than an HttpRequestException.
                    if ((int)response.StatusCode == 401 || (int)response.StatusCode == 403)
                        throw new BackgroundTransferException(BackgroundTransferExceptionCode.ServerRefused, "The server refused the upload of " + Source);
                    response.EnsureSuccessStatusCode();
                }
            }
        }

        private void Copy(Stream input, Stream output, long? length)
        {
            // Each 81920-byte read is one progress step and one point where a user request is
            // checked.
            byte[] buffer = new byte[81920];
            long moved = 0;
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                // Checked before the buffer is written, so a stop request takes effect between
                // buffers.
                CheckUserRequest();
                output.Write(buffer, 0, read);
                moved += read;
                // An unknown or zero length leaves Progress unchanged and avoids dividing by zero.
                // Example: 50000 of 200000 bytes gives 0.25, while the last buffer would give 1.0
                // but is held at 0.99.
                if (length.HasValue && length.Value > 0)
                    Progress = System.Math.Min(0.99, (double)moved / length.Value);
            }
        }

        /// <summary>
        /// Request content that copies its stream through the job, so an upload reports progress
        /// and can be cancelled.
        /// </summary>
        private sealed class ProgressContent : HttpContent
        {
            public ProgressContent(Stream input, BackgroundTransferJob job)
            {
                m_input = input;
                m_job = job;
            }

            /// <summary>
            /// HttpClient calls this while sending. Copy writes synchronously into the request
            /// stream, so the task returned is already complete and upload progress shows in the
            /// job's Progress.
            /// </summary>
            protected override System.Threading.Tasks.Task SerializeToStreamAsync(Stream stream, System.Net.TransportContext context)
            {
                m_job.Copy(m_input, stream, m_input.Length);
                return System.Threading.Tasks.Task.CompletedTask;
            }

            /// <summary>
            /// Giving the file length lets the request carry a Content-Length header instead of
            /// chunked encoding.
            /// </summary>
            protected override bool TryComputeLength(out long length)
            {
                length = m_input.Length;
                return true;
            }

            private readonly Stream m_input;
            private readonly BackgroundTransferJob m_job;
        }

        /// <summary>
        /// Shared by all jobs, because HttpClient is built to be reused across requests.
        /// </summary>
        private static readonly HttpClient s_httpClient = new HttpClient();
        private readonly BackgroundTransferDirection m_direction;
    }
}
