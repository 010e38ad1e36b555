/*
 * OpenSession must come before a session's jobs: CreateJob hands each new job the credentials
 * stored there, and GetTargetFor builds targets from the stored media root. A job created for a
 * session that is not open gets no credentials, and GetTargetFor throws SessionNotOpen.
 * ClearSession drops the session from both the base queue and this map. A lock guards every read
 * and write of the map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renmevik.Model.WebSession;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// The device's upload queue: each job puts its Source file to its Target address, under the
    /// remote media root of its session ("{server}media/{collection}/{document}/" unless given),
    /// with the session's security token.
    /// </summary>
    public class BackgroundUploadManager : BackgroundTransferManager, IBackgroundUploadManager
    {
        public static BackgroundUploadManager Instance
        {
            get { return s_instance.Value; }
        }

        /// <summary>
        /// A queue of its own; the app uses Instance.
        /// </summary>
        public BackgroundUploadManager()
        {
        }

        public void OpenSession(Guid sessionId, Guid documentUuid, long collectionId, string securityToken, string remoteMediaRoot)
        {
            // Example: collection 7 gives "{base}/media/7/{uuid}/". TrimEnd then adding "/" yields
            // one slash whether or not the server base ends with one. "N" writes the uuid as 32
            // hex digits without hyphens.
            if (string.IsNullOrEmpty(remoteMediaRoot))
                remoteMediaRoot = string.Format("{0}media/{1}/{2}/", WebServiceClientMobileAdapter.ServerBaseUrl.TrimEnd('/') + "/", collectionId, documentUuid.ToString("N"));
            else if (!remoteMediaRoot.EndsWith("/"))
                remoteMediaRoot += "/";
            lock (m_openSessions)
                m_openSessions[sessionId] = new UploadSession { RemoteMediaRoot = remoteMediaRoot, Credentials = new BackgroundUploadCredentials(securityToken) };
        }

        public string GetRemoteMediaRoot(Guid sessionId)
        {
            UploadSession session = Find(sessionId);
            return session != null ? session.RemoteMediaRoot : null;
        }

        public string GetTargetFor(Guid sessionId, string localPath)
        {
            UploadSession session = Find(sessionId);
            if (session == null)
                throw new BackgroundTransferException(BackgroundTransferExceptionCode.SessionNotOpen, "No upload session is open for " + sessionId);
            // Only the file name is kept, then escaped: "/data/my photo.jpg" becomes root +
            // "my%20photo.jpg". Files with the same name in different folders therefore map to the
            // same target.
            return session.RemoteMediaRoot + Uri.EscapeDataString(Path.GetFileName(localPath));
        }

        public override void ClearSession(Guid sessionId)
        {
            // The base queue is cleared first, then the session's root and token are dropped.
            base.ClearSession(sessionId);
            lock (m_openSessions)
                m_openSessions.Remove(sessionId);
        }

        protected override BackgroundTransferJob CreateJob(Guid sessionId)
        {
            BackgroundTransferJob job = new BackgroundTransferJob(sessionId, BackgroundTransferDirection.Upload);
            UploadSession session = Find(sessionId);
            // A session that is not open still gets a job, just without credentials.
            if (session != null)
                job.Credentials = session.Credentials;
            return job;
        }

        private UploadSession Find(Guid sessionId)
        {
            UploadSession session;
            lock (m_openSessions)
                return m_openSessions.TryGetValue(sessionId, out session) ? session : null;
        }

        private class UploadSession
        {
            public string RemoteMediaRoot;
            public IBackgroundTransferCredentials Credentials;
        }

        private readonly Dictionary<Guid, UploadSession> m_openSessions = new Dictionary<Guid, UploadSession>();
        /// <summary>
        /// Lazy builds the shared instance on first use, and its default mode is thread-safe.
        /// </summary>
        private static readonly Lazy<BackgroundUploadManager> s_instance = new Lazy<BackgroundUploadManager>(() => new BackgroundUploadManager());
    }
}
