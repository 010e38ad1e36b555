using System;
using System.IO;
using Renmevik.Model.Session;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Where a media path of a document lies on the device.
    /// </summary>
    internal static class LocalPathHelper
    {
        /// <summary>
        /// The full path of a local media path: rooted as it is, else under the document's media
        /// root, else under the media manager's root.
        /// </summary>
        public static string GetFullLocalPath(string path, string mediaRootDir, IMediaManager mediaManager)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            Uri uri;
            if (Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.IsFile)
                return uri.LocalPath;
            if (Path.IsPathRooted(path))
                return path;
            if (!string.IsNullOrEmpty(mediaRootDir))
            {
                string root = Path.IsPathRooted(mediaRootDir) || mediaManager == null ? mediaRootDir : mediaManager.GetFullPath(mediaRootDir);
                return Path.Combine(root, path);
            }
            return mediaManager != null ? mediaManager.GetFullPath(path) : path;
        }
    }
}
