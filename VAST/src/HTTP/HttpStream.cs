/*
 * Downloads a remote file into a local cache file and then serves it as a read-only, seekable
 * stream over that file. The constructor derives the cache path from the URL and, unless told not
 * to, downloads the file with up to five attempts and rewinds. Reads, seeks and position access
 * forward to the cached FileStream under a lock on the instance. Dispose, Close and the finalizer
 * all run the same cleanup, which closes the cache file and deletes it unless keepFile is set;
 * after that, reads and queries return 0.
 */
using System;
using System.IO;
using System.Net.Http;
using VAST.Common;

namespace VAST.HTTP
{
    public class HttpStream:Stream
    {
        private string uri;
        private string cacheFolder;

        private FileStream cachedFile;
        private bool keepFile;
        private bool noCache;
        /// <summary>
        /// Set under the lock by Dispose; every forwarding member checks it and returns 0 or does
        /// nothing once it is true.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Caches in the default per-user application data folder, deletes the file on disposal and
        /// downloads at once.
        /// </summary>
        public HttpStream(string uri)
            : this(uri, null, false)
        {
        }

        /// <summary>
        /// Creates a stream that downloads remote media file and stores them in  a temp folder.
        /// Temp file is deleted when stream is closed.
        /// </summary>
        /// <param name="uri">Uri to download (http\https)</param>
        /// <param name="cacheFolder">Folder in the file system to store temp file</param>
        /// <param name="keepFile">True - do not remove temp file after stream is disposed</param>
        /// <param name="doActualDownload">False - do not start download immediately on ctor, a use-case - OutputDataStream called by MonogaMediaPlayer</param>
        public HttpStream(string uri, string cacheFolder, bool keepFile, bool doActualDownload = true, bool noCache = false)
        {
            this.uri = uri;
            this.cacheFolder = cacheFolder;
            this.keepFile = keepFile;
            this.noCache = noCache;
            downloadFile(doActualDownload);
        }

        ~HttpStream()
        {
            Dispose(true);
        }

        /// <summary>
        /// The lock keeps cleanup from racing a read. Because cachedFile is nulled, a second call
        /// skips the close and the delete.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                disposed = true;
                if (cachedFile != null)
                {
                    Log.DebugFormat("Cleaning up " + uri + " cached to " + CacheFilePath);
                    cachedFile.Dispose();
                    cachedFile = null;
                    if (!keepFile)
                        File.Delete(CacheFilePath);
                }
                base.Dispose(disposing);
            }
        }

        public override void Close()
        {
            // Close takes the same cleanup path as Dispose; the flag only reaches the base class.
            Dispose(false);
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override long Length
        {
            get
            {
                lock(this)
                {
                    if(disposed)
                    {
                        return 0;
                    }
                    else
                    {
                        return cachedFile.Length;
                    }
                }
            }
        }

        public override long Position
        {
            get
            {
                lock(this)
                {
                    if(disposed)
                    {
                        return 0;
                    }
                    else
                    {
                        return cachedFile.Position;
                    }
                }
            }
            set
            {
                lock(this)
                {
                    if(disposed)
                    {
                        return;
                    }
                    else
                    {
                        cachedFile.Position = value;
                    }
                }
            }
        }

        /// <summary>
        /// The stream is read-only, so Flush, SetLength and Write all throw.
        /// </summary>
        public override void Flush()
        {
            throw new Exception("Not supported");
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            lock(this)
            {
                if(disposed)
                {
                    return 0;
                }
                else
                {
                    return cachedFile.Seek(offset, origin);
                }
            }
        }

        public override void SetLength(long value)
        {
            throw new Exception("Not supported");
        }

        public override int ReadByte()
        {
            lock(this)
            {
                if(disposed)
                {
                    return 0;
                }
                else
                {
                    return cachedFile.ReadByte();
                }
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            lock(this)
            {
                if(disposed)
                {
                    return 0;
                }
                else
                {
                    return cachedFile.Read(buffer, offset, count);
                }
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new Exception("Not supported");
        }

        public string CacheFilePath { get; private set; }

        /// <summary>
        /// Builds the cache file name from the last URL path segment, keeping its extension or
        /// using .mp4 when there is none. For example, /videos/clip.ts gives clip.ts. /v1.2/stream
        /// gives stream.mp4, because its last dot lies before its last slash. A bare / gives a GUID
        /// name with .mp4.
        /// </summary>
        private void downloadFile(bool doActualDownload)
        {
            var u = new Uri(uri);
            string name = null;
            string ext = null;
            var pos = u.LocalPath.LastIndexOf('/');
            if (pos >= 0)
                name = u.LocalPath.Substring(pos + 1);
            if (string.IsNullOrEmpty(name))
                name = Guid.NewGuid().ToString();
            pos = name.LastIndexOf('.');
            if (pos >= 0)
                name = name.Substring(0, pos);
            pos = u.LocalPath.LastIndexOf('.');
            if (pos < u.LocalPath.LastIndexOf('/'))
                pos = -1;
            ext = (pos >= 0) ? u.LocalPath.Substring(pos) : ".mp4";
            if (string.IsNullOrEmpty(cacheFolder))
                cacheFolder = SpecialFolderHelper.GetPath(SpecialFolder.UserSpecificApplicationData);
            CacheFilePath = Path.Combine(cacheFolder, name + ext);
            // A name already present in the folder is replaced by a fresh GUID, so the existing
            // file is not overwritten.
            if (File.Exists(CacheFilePath))
            {
                name = Guid.NewGuid().ToString();
                CacheFilePath = Path.Combine(cacheFolder, name + ext);
            }
            // Without the download, cachedFile stays null and no file is created.
            if (doActualDownload)
            {
                Log.DebugFormat("Dowloading " + uri + " to cache " + CacheFilePath);
                // Create makes a new file or truncates an existing one; FileShare.Read lets other
                // readers open it while this stream holds it.
                cachedFile = new FileStream(CacheFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                // Up to five attempts; a failed attempt may leave partial data, which the next
                // attempt discards before writing.
                var downloaded = false;
                for (var i = 0; i < 5; i++ )
                {
                    try
                    {
                        cachedFile.SetLength(0);
                        // A new handler and client are built for each attempt and disposed with
                        // the using block.
                        var handler = new HttpClientHandler();
                        using (var client = new HttpClient(handler))
                        {
                            var task = client.GetStreamAsync(uri);
                            // Wait blocks until the response stream is available. A failure
                            // surfaces as an exception that is caught and logged below, and then
                            // the next attempt starts.
                            task.Wait();
                            task.Result.CopyTo(cachedFile);
                        }
                        downloaded = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        Log.DebugFormat("Failed to download file {0}: {1}", uri, e.ToString());
                    }
                }
                if (!downloaded)
                {
                    // After five failures, cleanup closes the partial file and deletes it unless
                    // keepFile is set, and then the caller gets an IOException.
                    Dispose(true);
                    throw new IOException("Failed to download file " + uri);
                }
                // Rewinds for reading once an attempt has succeeded.
                cachedFile.Seek(0L, SeekOrigin.Begin);
            }
        }
    }
}
