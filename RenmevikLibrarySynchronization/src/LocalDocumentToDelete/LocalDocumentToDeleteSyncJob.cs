/*
 * Removes a local document the server no longer has. DoWorkInternal finds its match in the global
 * cache and throws a SynchronizationException if the match is gone or locked. Otherwise it takes
 * the lock, removes the document's id from every local collection record that lists it, and then
 * deletes the match. Clear releases the lock only when this job took it, and resets the job's
 * fields either way.
 */
using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalDocumentToDelete
{
    /// <summary>
    /// Deletes a local document that the server deleted, while holding its lock: the match leaves
    /// the local store, the cache and its collections. The server side is untouched.
    /// </summary>
    public class LocalDocumentToDeleteSyncJob : PublishingJobImp, ISynchronizationJob
    {
        private DCPReference m_localReference;
        private IPresenterContext m_localPresenterContext;
        private PIMatch m_match;
        private bool m_ismyLock;

        public LocalDocumentToDeleteSyncJob(DCPReference localReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference = localReference;
            m_localPresenterContext = localPresenterContext;
            this.State = BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalDocumentToDelete; }
        }

        public long LocalId
        {
            get { return m_localReference.MatchId; }
        }

        public long RemoteId
        {
            // There is no server document to point at, so RemoteId is -1 and RemoteReference is a
            // default DCPReference.
            get { return -1; }
        }

        public DCPReference LocalReference
        {
            get { return m_localReference; }
        }

        public DCPReference RemoteReference
        {
            get { return new DCPReference(); }
        }

        #endregion

        protected override void DoWorkInternal()
        {
            LogHelper.LogInfo(Logger, String.Format("Executing LocalDocumentToDeleteSyncJob - LocalDocumentId is {0}", m_localReference.MatchId));

            m_match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PIMatch;
            if (m_match == null)
            {
                throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted);
            }
            if (m_match.IsLocked)
            {
                throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentIsLocked);
            }
            m_match.AquireLock();
            // m_ismyLock records that this job holds the lock, so Clear never releases a lock
            // taken by another owner.
            m_ismyLock = true;

            // The user request is checked before any collection record changes.
            CheckUserRequest();

            foreach (LocalCollectionRecord collection in TxManager.Instance.LoadCollections())
            {
                // Remove returns false for records without the id, so only collections that listed
                // the document are saved and refreshed.
                if (collection.MatchIds.Remove(m_localReference.MatchId))
                {
                    TxManager.Instance.SaveCollection(collection);
                    PICollection.UpdateSynchronizedCollection(m_localPresenterContext, collection.Id);
                }
            }
            // The match is deleted only after its id has left the collections, so no saved
            // collection still lists it once the match is gone.
            m_match.DeleteMatch();

            CheckUserRequest();
        }

        public override void Clear(bool nuke)
        {
            if (m_match != null && m_ismyLock)
            {
                m_match.ReleaseLock();
            }
            m_match = null;
            m_ismyLock = false;
            base.Clear(nuke);
        }
    }
}
