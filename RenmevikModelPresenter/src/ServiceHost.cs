/*
 * Starts an upload on the thread pool, returns at once, and later reports the outcome through an
 * event on the caller's context. UploadFile builds the target address and the server-side name on
 * the calling thread and captures an AsyncOperation there. It then runs the PUT in a task, which
 * posts its outcome (an exception or null) to Completed through that operation.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Renmevik.Library.Web;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Sends a file to the media server: a PUT of its content to
    /// "{ServiceUrl}{BucketName}/{RootFolder}/{unique name}" of the upload parameters, the unique
    /// name keeping the file's extension. The file's name on the media server
    /// ("{RootFolder}/{unique name}") comes back with UploadFileCompleted, on the caller's
    /// synchronization context; a failure is reported to the error manager too.
    /// </summary>
    public class ServiceHost : IServiceHost
    {
        /// <summary>
        /// One HttpClient serves every instance and upload, so connections are reused rather than
        /// opened per call.
        /// </summary>
        private static readonly HttpClient s_httpClient = new HttpClient();
        private readonly IErrorManager m_errorManager;

        public ServiceHost(IErrorManager errorManager)
        {
            m_errorManager = errorManager;
        }

        public event UploadFileCompletedHandler UploadFileCompleted;

        public bool UploadFile(FileInfo localFile, UploadParams uploadParams)
        {
            // Invalid input returns false synchronously, and UploadFileCompleted is then never
            // raised.
            if (localFile == null || !localFile.Exists || uploadParams == null || String.IsNullOrEmpty(uploadParams.ServiceUrl))
            {
                return false;
            }
            string originalFilename = localFile.Name;
            // Example: RootFolder "clips/" becomes "clips/" plus 32 hex digits plus ".mp4"; an
            // empty RootFolder leaves only the unique name with its extension.
            string filenameOnMediaServer = (String.IsNullOrEmpty(uploadParams.RootFolder) ? "" : uploadParams.RootFolder.TrimEnd('/') + "/")
                + Guid.NewGuid().ToString("N") + localFile.Extension;
            string serviceUrl = uploadParams.ServiceUrl.EndsWith("/") ? uploadParams.ServiceUrl : uploadParams.ServiceUrl + "/";
            string address = serviceUrl + (String.IsNullOrEmpty(uploadParams.BucketName) ? "" : uploadParams.BucketName + "/") + filenameOnMediaServer;
            // Created here, on the calling thread, so it captures that thread's synchronization
            // context for the completion post.
            AsyncOperation asyncOperation = AsyncOperationManager.CreateOperation(originalFilename);
            Task.Run(async () =>
            {
                Exception error = null;
                try
                {
                    // The file is read only when the task runs; a read failure is caught below and
                    // reported like a failed PUT.
                    using (var content = new ByteArrayContent(File.ReadAllBytes(localFile.FullName)))
                    using (HttpResponseMessage response = await s_httpClient.PutAsync(address, content).ConfigureAwait(false))
                    {
                        response.EnsureSuccessStatusCode();
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                // Posted exactly once, on success or failure, which also ends the AsyncOperation.
                asyncOperation.PostOperationCompleted(state => Completed((Exception)state, originalFilename, filenameOnMediaServer), error);
            });
            // True means only that the upload was started.
            return true;
        }

        private void Completed(Exception error, string originalFilename, string filenameOnMediaServer)
        {
            if (error != null && m_errorManager != null)
            {
                m_errorManager.RaiseError(this, error);
            }
            UploadFileCompletedHandler handler = UploadFileCompleted;
            if (handler != null)
            {
                // The args' user state is the local file name; the server name is null when the
                // upload failed.
                handler(this, new AsyncCompletedEventArgs(error, false, originalFilename), error == null ? filenameOnMediaServer : null);
            }
        }
    }
}
