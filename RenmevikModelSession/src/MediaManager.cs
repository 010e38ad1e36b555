/*
 * Maps media paths between absolute form and form relative to MediaRootDirBasePath, both as file
 * system strings and as URIs. Relative inputs are resolved against the root, and inputs that are
 * rooted, empty or have no root set are returned as given. Relative URIs use '/' and unescaped
 * text is converted to the platform's separator before it is resolved. The other folder paths and
 * the extension list are plain settings.
 */
using System;
using System.IO;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Implements IMediaManager over the folders it is given.
    /// </summary>
    public class MediaManager : IMediaManager
    {
        public string DocumentDirBasePath { get; set; }
        public string MediaRootDirBasePath { get; set; }
        public string CachedMediaDirBasePath { get; set; }
        public string DataCaptureTemplateDirPath { get; set; }
        public string[] UnsupportedExtensions { get; set; }

        public string GetFullPath(string path)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || string.IsNullOrEmpty(MediaRootDirBasePath))
                return path;
            // Path.GetFullPath also folds "." and ".." segments, so "a\..\b.mp4" under the root
            // resolves to the root's b.mp4.
            return Path.GetFullPath(Path.Combine(MediaRootDirBasePath, path));
        }

        public string GetRelativePath(string fullPath)
        {
            if (!IsRelativeToMediaRootDirBasePath(fullPath))
                return fullPath;
            // Reached only for rooted paths inside the root, so the result never starts with "..".
            return Path.GetRelativePath(MediaRootDirBasePath, fullPath);
        }

        public bool IsRelativeToMediaRootDirBasePath(string path)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(MediaRootDirBasePath) || !Path.IsPathRooted(path))
                return false;
            // The trailing separator stops a sibling such as "C:\media2" from matching the root
            // "C:\media". The comparison is ordinal, so it is case-sensitive.
            string root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(MediaRootDirBasePath)) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        public Uri GetRelativeUri(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri || !uri.IsFile || !IsRelativeToMediaRootDirBasePath(uri.LocalPath))
                return uri;
            // Platform separators become '/' so the text is valid as a relative URI.
            return new Uri(GetRelativePath(uri.LocalPath).Replace(Path.DirectorySeparatorChar, '/'), UriKind.Relative);
        }

        public Uri GetAbsoluteUri(Uri uri)
        {
            if (uri == null || uri.IsAbsoluteUri)
                return uri;
            // Unescapes first, so "%20" becomes a space before the path is resolved against the
            // root.
            return new Uri(GetFullPath(Uri.UnescapeDataString(uri.OriginalString).Replace('/', Path.DirectorySeparatorChar)));
        }
    }
}
