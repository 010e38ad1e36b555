/*
 * Resolves a Uri to a file name and an existence flag checked on the local file system. Init must
 * run before FileExists or Filename are read; until then they return false and null.
 */
using System;
using System.IO;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The media info of a media file on the local file system.
    /// </summary>
    internal class MediaInfo : IMediaInfo
    {
        public MediaInfo(Uri uri)
        {
            m_uri = uri;
        }

        public Uri Uri
        {
            get { return m_uri; }
        }

        public void Init(object platformContext)
        {
            // Non-file URIs use their unescaped path, e.g. a path /v/a%20b.mp4 gives the file name
            // "a b.mp4".
            string path = m_uri.IsFile ? m_uri.LocalPath : Uri.UnescapeDataString(m_uri.AbsolutePath);
            m_filename = Path.GetFileName(path);
            m_fileExists = File.Exists(path);
        }

        public bool FileExists
        {
            get { return m_fileExists; }
        }

        public string Filename
        {
            get { return m_filename; }
        }

        private readonly Uri m_uri;
        private bool m_fileExists;
        private string m_filename;
    }
}
