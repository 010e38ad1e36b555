/*
 * Refreshes one local collection from its remote counterpart. DoWorkInternal loads the local
 * collection from the presenter global cache, checks that it is attached to the expected remote id
 * and not locked, and then locks it. It fetches the remote synchronization data through a
 * web-service call run under the base retry helper and applies that data to the local collection.
 * The asynchronous web call is made blocking with the base class's reset, acknowledge and wait
 * methods. The lock taken during the load is released only when Clear runs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Synchronization.LocalCollectionToUpdate
{
    public class LocalCollectionToUpdateSyncJob : PublishingJobImp, ISynchronizationJob
    {
        private DCPReference m_localReference;
        private DCPReference m_remoteReference;
        private IPresenterContext m_localPresenterContext;
        private ISessionContext m_remoteSessionContext;
        private PICollection m_collection;
        /// <summary>
        /// True only after AquireLock has returned, so ReleaseCollection frees just a lock this job
        /// took.
        /// </summary>
        private bool m_ismyLock;

        public LocalCollectionToUpdateSyncJob(DCPReference localReference, DCPReference remoteReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference            = localReference;
            m_remoteReference           = remoteReference;
            m_localPresenterContext     = localPresenterContext;
            m_remoteSessionContext      = remoteSessionContext;

            // Set the state to preparing
            this.State                  = Renmevik.Common.BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalCollectionToUpdate; }
        }

        public virtual long LocalId
        {
            get { return m_localReference.CollectionId; }
        }

        public virtual long RemoteId
        {
            // Must equal the RemoteDBId of the loaded local collection, or LoadCollection fails.
            get { return m_remoteReference.CollectionId; }
        }

        public DCPReference LocalReference
        {
            get { return m_localReference; }
        }

        public DCPReference RemoteReference
        {
            get { return m_remoteReference; }
        }

        #endregion

        #region Job Work

        /// <summary>
        /// Executes the synchronization for the collection: 
        ///     - load and lock the local collection with local DatabaseId
        ///     - get synchronization data from the remote collection
        ///     - apply changes to the local collection
        /// </summary>
        protected override void DoWorkInternal()
        {
            Component.ReporterLib.LogHelper.LogInfo(Logger, String.Format("Executing LocalCollectionToUpdateSyncJob - LocalCollectionId is {0}", m_localReference.CollectionId), 0);

            // load the collection
            LoadCollection();

            CheckUserRequest();

            // get the remote collection synchronization data
            Func<CollectionFullSynchData> func = GetRemoteCollectionInfo;
            // GetRemoteCollectionInfo is handed to the base retry helper with IsNetworkException
            // as both predicates and a count of 3; each attempt creates a new web-service client
            // and re-arms the wait.
            CollectionFullSynchData collectionSynchData = RetryOnExceptionType(func, this.IsNetworkException, this.IsNetworkException, 3);
          
            CheckUserRequest();

            // update the local collection
            m_collection.UpdateSynchronizedCollection(collectionSynchData);

            CheckUserRequest();
        }

        #endregion

        #region IPublishingJob Members

        /// <summary>
        /// Releases the lock and cached collection before the base class clears, so a later run
        /// reloads and relocks the collection.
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
            // Every failure below, the id mismatch and the locked state included, is wrapped in a
            // plain Exception with the original as InnerException, logged and rethrown.
            try
            {
                LogHelper.LogInfo(Logger, "LocalCollectionToUpdateSyncJob: loading collection");

                // Load the PICollection
                if (m_collection == null)
                {
                    m_collection = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PICollection;
                }

                // The local collection must already be linked to the remote one this job was built
                // for; for example, a RemoteDBId of 17 against a reference id of 18 raises the
                // ArgumentException, before any lock is taken.
                if (m_collection.RemoteDBId != m_remoteReference.CollectionId)
                {
                    throw new ArgumentException(String.Format("LocalCollectionToUpdateSyncJob: attached remote collection iD {0} differs from remote reference argument {1}",
                        m_collection.RemoteDBId, m_remoteReference.CollectionId));
                }

                // A collection locked elsewhere is refused before AquireLock, so m_ismyLock stays
                // false for it.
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
                Exception synchException = new Exception("LocalCollectionToUpdateSyncJob: unable to load collection", ex);
                LogHelper.LogException(Logger, synchException);
                throw synchException;
            }

            return true;
        }

        /// <summary>
        /// Called from Clear; it releases the lock only if this job took it and nulls the cached
        /// collection, and it returns at once if nothing was loaded.
        /// </summary>
        private void ReleaseCollection()
        {
            if (m_collection == null)
                return;

            if (m_ismyLock)
                m_collection.ReleaseLock();
            m_ismyLock = false;

            m_collection = null;
        }

        /// <summary>
        /// Gets the synchronization data from a remote synched collection
        /// </summary>
        private CollectionFullSynchData GetRemoteCollectionInfo()
        {
            // Both locals are captured by the completion handler and read after the wait, carrying
            // the outcome out of the callback.
            Exception asyncException    = null;
            CollectionFullSynchData[] synchData = null;

            WebServiceClient wsClient = WebServiceClient.Create();

            // The handler sorts the reply into success, service error or a null result with no
            // error, and calls AcknowledgeAsyncCallResponse in each case so the wait below is
            // released on failure too.
            wsClient.GetCollectionForSynchronizationCompleted +=
                (sender, e) =>
                {
                    // if the service returned a non-null result then it's a success for sure
                    if (e.Error == null && e.Result != null)
                        synchData = e.Result;

                    // if the service returned an async exception remote the call failed
                    else if (e.Error != null)
                    {
                        asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);

                        LogHelper.LogException(Logger, "LocalCollectionToUpdate job has failed.", asyncException);
                    }

                    // something weird happened, if the service returned no error and a null result
                    else if (e.Result == null)
                    {
                        Exception ex = new Exception("The service has returned a null synchronization data result");

                        LogHelper.LogException(Logger, "LocalCollectionToUpdate job has failed.", ex);
                        asyncException = ex;
                    }

                    AcknowledgeAsyncCallResponse();
                };

            // The service takes an array of ids; one id is sent and only the first element of the
            // reply is used, so ids {42} return synchData[0].
            long[] collectionIds = new long[] { m_remoteReference.CollectionId };

            // re-arm the sync event
            ResetAsyncCallResponse();
            // Authenticates with the remote session's security token.
            wsClient.GetCollectionForSynchronizationAsync(collectionIds, m_remoteSessionContext.SessionManager.SecurityToken);
            // wait for ws to return
            WaitAsyncCallResponse(true);

            // An error captured in the callback is thrown here on the job's thread, where the
            // retry helper sees it.
            if (asyncException != null)
            {
                throw asyncException;
            }

            // A reply that is an empty array also fails, since there is no element to return.
            if (synchData == null || synchData.Length == 0)
            {
                Exception ex = new Exception("LocalCollectionToCreateSyncJob job has failed retrieving remote collection. " +
                    "Returned collection data is empty or null");

                throw ex;
            }

            return synchData[0];
        }

        #endregion Local Collection Info
    }
}
