/*
 * A process-wide registry that maps generated path strings to IMediaBufferSourceAccessor objects,
 * so a buffer source can be named by a path. Each new path joins MediaDescriptor.BufferScheme with
 * a fresh GUID, and adding a source that is already registered returns its existing path. Lookups
 * and removals by path strip trailing '/' characters first. Every access to the dictionary holds a
 * lock on it. Reverse lookups by source scan all entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public class MediaBufferSourcePool
    {
        private static MediaBufferSourcePool g_mediaBuffserSourcePool;
        public static MediaBufferSourcePool Instance
        {
            get
            {
                if (g_mediaBuffserSourcePool == null)
                {
                    g_mediaBuffserSourcePool = new MediaBufferSourcePool();
                }
                return g_mediaBuffserSourcePool;
            }
        }

        Dictionary<string, IMediaBufferSourceAccessor> m_pool = new Dictionary<string, IMediaBufferSourceAccessor>();

        private MediaBufferSourcePool()
        {
        }

        /// <summary>
        /// A null source stores nothing and returns null. A source that is already registered gets
        /// its existing key back, so each source holds at most one path.
        /// </summary>
        public string AddMediaBufferSource(IMediaBufferSourceAccessor source)
        {
            lock (m_pool)
            {
                if (source == null)
                {
                    return null;
                }
                if (m_pool.ContainsValue(source))
                {
                    foreach (var item in m_pool)
                    {
                        if (item.Value == source)
                        {
                            return item.Key;
                        }
                    }
                }
                string scheme = MediaDescriptor.BufferScheme;
                string uniqueId = Guid.NewGuid().ToString();
                // Path.Combine joins the scheme and GUID with the platform directory separator,
                // unless the scheme already ends with one.
                string fullPath = Path.Combine(scheme, uniqueId);
                m_pool.Add(fullPath, source);
                return fullPath;
            }
        }

        /// <summary>
        /// Finds the entry holding this exact source by a linear scan and removes it. Sources that
        /// are not registered are ignored.
        /// </summary>
        public void RemoveMediaBufferSource(IMediaBufferSourceAccessor source)
        {
            lock (m_pool)
            {
                if (!m_pool.ContainsValue(source))
                {
                    // Already cleaned
                    return;
                }
                string path = null;
                foreach (var item in m_pool)
                {
                    if (item.Value == source)
                    {
                        path = item.Key;
                        break;
                    }
                }
                if (path != null)
                {
                    m_pool.Remove(path);
                }
            }
        }
        /// <summary>
        /// Trailing slashes are trimmed before lookup, so "scheme/id/" removes the entry
        /// "scheme/id". A null path throws inside Normalize.
        /// </summary>
        public void RemoveMediaBufferSource(string path)
        {
            lock (m_pool)
            {
                if (!m_pool.ContainsKey(Normalize(path)))
                {
                    // Already cleaned
                    return;
                }
                m_pool.Remove(Normalize(path));
            }
        }

        /// <summary>
        /// Returns null for an unknown path instead of throwing.
        /// </summary>
        public IMediaBufferSourceAccessor GetMediaBufferSource(string path)
        {
            lock (m_pool)
            {
                if (!m_pool.ContainsKey(Normalize(path)))
                {
                    return null;
                }
                return m_pool[Normalize(path)];
            }
        }

        /// <summary>
        /// Reverse lookup by a linear scan over all entries. Returns null when the source is not
        /// registered.
        /// </summary>
        public string GetPathOfMediaSource(IMediaBufferSourceAccessor source)
        {
            lock (m_pool)
            {
                if (!m_pool.ContainsValue(source))
                {
                    return null;
                }
                foreach (var item in m_pool)
                {
                    if (item.Value == source)
                    {
                        return item.Key;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Removes every trailing '/' and nothing else: "buf/abc//" becomes "buf/abc", and
        /// backslashes are kept.
        /// </summary>
        private string Normalize(string path)
        {
            return path.TrimEnd('/');
        }

    }
}
