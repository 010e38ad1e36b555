using System;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Where a session's media files are: documents store media paths relative to the media root,
    /// and this maps them to full paths and back.
    /// </summary>
    public interface IMediaManager
    {
        /// <summary>Where media downloaded from the back-end are kept.</summary>
        string CachedMediaDirBasePath { get; }

        /// <summary>File extensions (without the dot) that media searches leave out.</summary>
        string[] UnsupportedExtensions { get; set; }

        /// <summary>The full path of a path relative to the media root; a rooted path as it is.</summary>
        string GetFullPath(string path);

        /// <summary>The path relative to the media root of a path under it; another path as it is.</summary>
        string GetRelativePath(string fullPath);

        bool IsRelativeToMediaRootDirBasePath(string path);

        /// <summary>A relative Uri for a file Uri under the media root; another Uri as it is.</summary>
        Uri GetRelativeUri(Uri uri);

        /// <summary>The file Uri of a Uri relative to the media root; an absolute Uri as it is.</summary>
        Uri GetAbsoluteUri(Uri uri);
    }
}
