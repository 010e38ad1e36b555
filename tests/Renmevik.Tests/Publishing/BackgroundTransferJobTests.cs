/*
 * Checks the retry limit of a background download job against a loopback server that accepts and
 * immediately resets every connection. The job must end in the error state without leaving a
 * target file, and the server must have seen at least as many connections as the allowed attempts.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Publishing.BackgroundTransferService;
using Xunit;

namespace Renmevik.Tests.Publishing
{
    public class BackgroundTransferJobTests
    {
        /// <summary>
        /// A server that drops every connection: the download is tried MaxAttemptsOnNetworkFault
        /// times, then the job fails with the network error.
        /// </summary>
        [Fact]
        public async Task ANetworkFaultIsRetriedThenTheJobFails()
        {
            // Port 0 lets the system choose a free port. The job's URL reads it back from
            // LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int connections = 0;
            // The accept loop ends when the stopped listener makes AcceptTcpClientAsync throw.
            // Interlocked is used because the count is read on the test's thread.
            Task dropping = Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await listener.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    Interlocked.Increment(ref connections);
                    // A linger time of zero makes Close reset the connection instead of closing it
                    // gracefully, so each attempt sees a network fault.
                    client.Client.LingerState = new LingerOption(true, 0);
                    client.Close();
                }
            });
            try
            {
                var manager = new BackgroundDownloadManager();
                Guid session = Guid.NewGuid();
                IBackgroundTransferJob job = manager.CreateJobInSession(session);
                // The target is a fresh temporary file name, so File.Exists at the end can only
                // find something this job wrote.
                job.Assign(string.Format("http://127.0.0.1:{0}/media/1/a/file.jpg", ((IPEndPoint)listener.LocalEndpoint).Port), Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg"));
                job.MaxAttemptsOnNetworkFault = 3;
                // A short retry wait keeps all three attempts well inside the ten-second wait
                // below.
                job.WaitRetryTimeOut = 10;

                manager.StartSession(session);

                Assert.True(SpinWait.SpinUntil(() => !job.IsAlive, TimeSpan.FromSeconds(10)));
                Assert.Equal(BackgroundWorkerState.Error, job.State);
                // HttpClient itself may reconnect once within an attempt, so at least three
                Assert.True(connections >= 3);
                Assert.False(File.Exists(job.Target));
            }
            finally
            {
                // Stopping the listener breaks the accept loop. Awaiting it keeps the task from
                // outliving the test.
                listener.Stop();
                await dropping;
            }
        }
    }
}
