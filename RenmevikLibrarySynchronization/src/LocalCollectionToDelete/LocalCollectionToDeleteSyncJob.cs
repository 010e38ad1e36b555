/*
 * Deletes one local collection as a synchronization job that has no remote side. DoWorkInternal
 * loads the collection from the presenter global cache, refuses it if it is already locked, and
 * otherwise takes its lock. It then deletes the collection, calling CheckUserRequest between the
 * steps. The lock flag and the cached collection are shared with Clear, which must run after the
 * work to release the lock this job took and drop the cached reference.
 */
using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Synchronization.LocalCollectionToDelete
{
    public class LocalCollectionToDeleteSyncJob : PublishingJobImp, ISynchronizationJob
    {
        /// <summary>
        /// Identifies the collection in the local cache; its CollectionId is also what LocalId
        /// reports.
        /// </summary>
        private DCPReference m_localReference;
        private IPresenterContext m_localPresenterContext;
        private PICollection m_collection;
        /// <summary>
        /// True only after AquireLock has returned in LoadCollection, so ReleaseCollection frees a
        /// lock this job holds and never one taken by someone else.
        /// </summary>
        private bool m_ismyLock;

        public LocalCollectionToDeleteSyncJob(DCPReference localReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference            = localReference;
            m_localPresenterContext     = localPresenterContext;

            // Set the state to preparing
            this.State                  = Renmevik.Common.BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalCollectionToDelete; }
        }

        public virtual long LocalId
        {
            get { return m_localReference.CollectionId; }
        }

        public virtual long RemoteId
        {
            // The job touches no remote collection, so it reports -1 here and an empty
            // DCPReference for RemoteReference.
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

        #region Job Work

        /// <summary>
        /// Executes the synchronization for the collection: 
        ///     - load and lock the local collection with local DatabaseId
        ///     - delete the local collection
        /// </summary>
        protected override void DoWorkInternal()
        {
            Component.ReporterLib.LogHelper.LogInfo(Logger, String.Format("Executing LocalCollectionToDeleteSyncJob - LocalCollectionId is {0}", m_localReference.CollectionId), 0);

            // load the collection
            LoadCollection();

            // The lock taken by LoadCollection is not released during the work, even after the
            // delete; it stays held until Clear calls ReleaseCollection.
            CheckUserRequest();

            // delete the local collection
            m_collection.DeleteCollection();

            CheckUserRequest();
        }

        #endregion

        #region IPublishingJob Members

        /// <summary>
        /// Releases the job's own lock and cached collection, then lets the base class clear its
        /// state; it also works when nothing was loaded, since ReleaseCollection returns early on a
        /// null collection.
        /// </summary>
        public override void Clear(bool nuke)
        {
            // release the collection
            ReleaseCollection();

            base.Clear(nuke);
        }

        #endregion

        #region Local Collection Info/Update

        /// <summary>
        /// Loads the local collection
        /// </summary>
        /// <returns></returns>
        private bool LoadCollection()
        {
            // Every failure in this block, including the SynchronizationException for a locked
            // collection, is wrapped in a plain Exception with the original as InnerException,
            // logged and rethrown, so callers see the lock code only as the inner exception.
            try
            {
                LogHelper.LogInfo(Logger, "LocalCollectionToDeleteSyncJob: loading collection");

                // Load the PICollection
                if (m_collection == null)
                {
                    // The cache lookup runs only when no collection is cached yet; the as-cast
                    // yields null if the cache returns an item of another type.
                    m_collection = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PICollection;
                }

                // An already locked collection is refused before AquireLock, so m_ismyLock stays
                // false and Clear will not release that other holder's lock.
                if (m_collection.IsLocked)
                {
                    throw new SynchronizationException(SynchronizationExceptionCode.LocalCollectionIsLocked);
                }

                // lock the local collection
                m_collection.AquireLock();
                m_ismyLock = true;
            }
            catch (Exception ex)
            {
                Exception synchException = new Exception("LocalCollectionToDeleteSyncJob: unable to load collection", ex);
                LogHelper.LogException(Logger, synchException);
                throw synchException;
            }

            // The method either returns true or throws; DoWorkInternal ignores the value.
            return true;
        }

        private void ReleaseCollection()
        {
            if (m_collection == null)
                return;

            if (m_ismyLock)
                m_collection.ReleaseLock();
            m_ismyLock = false;

            m_collection = null;
        }

        #endregion Local Collection Info
    }
}
