using System.IO;
using Renmevik.Library.Web;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Sends files to the media server, where the upload parameters of a match point.
    /// </summary>
    public interface IServiceHost
    {
        event UploadFileCompletedHandler UploadFileCompleted;

        /// <summary>
        /// Starts sending the file; false when it cannot be sent (no such file, no parameters).
        /// </summary>
        bool UploadFile(FileInfo localFile, UploadParams uploadParams);
    }
}
