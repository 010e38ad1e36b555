using System;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// Transfers files of the device to the back-end. A session is opened first for one document:
    /// its files go under remoteMediaRoot (made from the collection and the document when empty).
    /// </summary>
    public interface IBackgroundUploadManager : IBackgroundTransferManager
    {
        void OpenSession(Guid sessionId, Guid documentUuid, long collectionId, string securityToken, string remoteMediaRoot);

        /// <summary>The remote media root of an opened session; null for another.</summary>
        string GetRemoteMediaRoot(Guid sessionId);

        /// <summary>The address a local file of the session goes to.</summary>
        string GetTargetFor(Guid sessionId, string localPath);
    }
}
