namespace Renmevik.Library.Synchronization
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Threading.Tasks;

   using Renmevik.Common;
   using Renmevik.Common.Statistics;
   using Renmevik.Component.ReporterLib;
   using Renmevik.Library.Base;
   using Renmevik.LibraryCore.WebServices;
   using Renmevik.Model.LocalPresenter;
   using Renmevik.Model.Presenter;
   using Renmevik.Model.Session;
   using Renmevik.Model.WebSession;
   using SynchStatusEnum = Renmevik.Library.Synchronization.ItemLocalSynchInfo.SynchStatusEnum;

   /// <summary>
   /// Main class for synchronization of local collections with VideoChannels
   /// </summary>
   internal class SynchronizationManager : BindableObject, ISynchronizationManager, INotifyPropertyChanged
   {
      #region Member Variables
      /// <summary>
      /// Mutex member variable
      /// </summary>
      private object mutex = new object();

      /// <summary>
      /// Access to the Local Presenter Model
      /// </summary>
      private IPresenterContext m_localPresenterContext;

      /// <summary>
      /// Access to the Remote Session
      /// </summary>
      private ISessionContext m_remoteSessionContext;

      /// <summary>
      /// Logger member variable
      /// </summary>
      private IComponentLogger m_logger;

      /// <summary>
      /// Synchronization job scheduler member variable
      /// </summary>
      private ISynchronizationJobScheduler m_synchronizationJobScheduler;

      /// <summary>
      /// Reconciliating member variable
      /// </summary>
      private bool m_isReconciliating;

      /// <summary>
      /// StopRequested member variable
      /// </summary>
      private bool m_shouldCancel;

      #endregion Member Variables

      #region Events

      /// <summary>
      /// Raised when reconciliation has been successfully completed
      /// </summary>
      public event ReconciliationCompletedHandler ReconciliationCompleted;

      /// <summary>
      /// Raised when reconciliation has failed
      /// </summary>
      public event ReconciliationFailedHandler ReconciliationFailed;

      #endregion Events

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="SynchronizationManager"/> class.
      /// </summary>
      /// <param name="localPresenterContext">Local presenter context</param>
      /// <param name="remoteSessionContext">Remote session context</param>
      /// <param name="logger">Logger</param>
      /// <param name="synchronizationJobScheduler">Synchronization job scheduler</param>
      public SynchronizationManager(IPresenterContext localPresenterContext, ISessionContext remoteSessionContext, IComponentLogger logger, ISynchronizationJobScheduler synchronizationJobScheduler)
      {
         // Both contexts are mandatory; the logger is not guarded, so a null logger is passed
         // through to every LogHelper call.
         this.m_localPresenterContext = Guard.ArgumentNull("Local presenter context", localPresenterContext);
         this.m_remoteSessionContext = Guard.ArgumentNull("Remote session context", remoteSessionContext);

         this.m_logger = logger;

         this.m_synchronizationJobScheduler = Guard.ArgumentNull("Synchronization job scheduler", synchronizationJobScheduler);

         // MinValue marks that no reconciliation has run yet in this instance.
         this.LastSynchronization = DateTime.MinValue;
      }
      #endregion Constructors

      #region ISynchronizationManager members

      /// <summary>
      /// Indicates whether this synchronization manager is currently in the process of reconciliating the local
      /// library with the remote VideoChannels tree
      /// </summary>
      public bool IsReconciliating
      {
         get
         {
            return this.m_isReconciliating;
         }
         private set
         {
            // Raising PropertyChanged only on a real change keeps bound views from refreshing when
            // the flag is set to its current value.
            if (value == this.m_isReconciliating)
            {
               return;
            }
            this.m_isReconciliating = value;

            base.RaisePropertyChanged("IsReconciliating");
         }
      }

      /// <summary>
      /// Cancels an ongoing reconciliation operation if there is one
      /// </summary>
      public void CancelReconciliation()
      {
         // The flag takes effect when the jobs are being submitted; a run already in progress is
         // also cancelled on the scheduler.
         this.ShouldCancel = true; 
         if (this.IsReconciliating)
         {
            this.m_synchronizationJobScheduler.Cancel();
         }
      }

      /// <summary>
      /// Gets last synchronization "client time" to path to SetSyncTimestamp when Reconcilate on remote succeeds on client
      /// </summary>
      public DateTime LastSynchronization { get; private set; }

      /// <summary>
      /// Reconciliates the local library collections with the remote VideoChannels structure.
      /// </summary>
      public async void Reconciliate() 
      {
         // The result is true only when the completed handler reported a failed or cancelled run,
         // so that case gets exactly one retry.
         bool another_pass = await this.InternalReconciliateAsync();
         if (another_pass)
         {
            await this.InternalReconciliateAsync();
         }
      }

      /// <summary>
      /// Returns true only when a ReconciliationCompleted subscriber exists and the job session did
      /// not succeed; every other path returns false.
      /// </summary>
      public async Task<bool> InternalReconciliateAsync()
      {
         LogHelper.LogInfo(this.m_logger, string.Format("SynchronizationManager: Reconciliate for channel {0}", TxManager.Instance.PersonalChannelId));

         // Indicates the reconciliation job submitter runnable should not stop before the method has explicitely
         // given the permission
         this.ShouldCancel = false;

         // A reentrant call leaves without work, but the cancel flag was already reset above, so a
         // pending cancel request is lost.
         if (this.IsReconciliating)
         {
            return false;
         }

         // Set before any await so a second caller reaching the check above sees the run in
         // progress.
         this.IsReconciliating = true;

         TxManager.Instance.StartSession();

         try
         {
            // first order of business, let's get the snapshots
            Task<SynchSnapshot> getCollectionSnapshotTask = this.GetCollectionSnapshotAsync();
            // The snapshots are fetched one after the other; a failed or cancelled fetch throws
            // here and goes to the catch block.
            SynchSnapshot collectionSnapshot = await getCollectionSnapshotTask;
            // The remote timestamps are recorded on the session before the diff, even when the run
            // later fails.
            this.m_localPresenterContext.LibrarySession.CollectionSnapshotTimestamp = collectionSnapshot.SynchUTCTSRemote;

            Task<SynchSnapshot> getDocumentSnapshotTask = this.GetDocumentSnapshotAsync();
            SynchSnapshot documentSnapshot = await getDocumentSnapshotTask;
            this.m_localPresenterContext.LibrarySession.DocumentSnapshotTimestamp = documentSnapshot.SynchUTCTSRemote;

            // then compare them with the local library
            Task<List<ItemLocalSynchInfo>> evalCollectionDiffTask = this.EvalDiffAsync(collectionSnapshot);
            List<ItemLocalSynchInfo> collectionDiscrepancies = await evalCollectionDiffTask;
            Task<List<ItemLocalSynchInfo>> evalDocumentDiffTask = this.EvalDiffAsync(documentSnapshot);
            List<ItemLocalSynchInfo> documentDiscrepancies = await evalDocumentDiffTask;

            // Client local time, taken before the jobs run, not when they finish.
            this.LastSynchronization = DateTime.Now;

            // let's get to work on these discrepancies;
            Task<bool> submitJobsTask = this.SubmitReconciliationJobsAsync(collectionDiscrepancies, documentDiscrepancies, documentSnapshot);
            await submitJobsTask;

            // The task was already awaited above, so reading Result does not block.
            if (submitJobsTask.Result == true)
            {
               // Once the synchronization has succeeded it is important to record the time it has completed to still
               // consider the modifications that occurred during the synchronization were part of it.
               LogHelper.LogInfo(this.m_logger, string.Format("SynchronizationManager: Marking document synchronization TC: {0}", documentSnapshot.SynchUTCTSRemote));
               // The document timestamp is marked before the collection one, and both are marked
               // only after every job succeeded, so a failed run is evaluated again from the old
               // marks.
               m_localPresenterContext.LibrarySession.MarkSynchronizationTimestamp(TxManager.Instance.AccountId, documentSnapshot);

               LogHelper.LogInfo(this.m_logger, string.Format("SynchronizationManager: Marking collection synchronization TC: {0}", collectionSnapshot.SynchUTCTSRemote));
               m_localPresenterContext.LibrarySession.MarkSynchronizationTimestamp(TxManager.Instance.AccountId, collectionSnapshot);

               string statsCategory = StatisticsTrackingEventCategory.LibraryDocumentCollectionUploadAndSync.ToString();
               string statsAction = StatisticsTrackingEventAction.AccountUploadAndSyncCompleted.ToString();
               string statsLabel = StatisticsTrackingEventLabel.UploadAndSyncSucceeded.ToString();
            }
            else
            {
               LogHelper.LogWarning(this.m_logger, string.Format("SynchronizationManager: NOT Marking document synchronization TC {0} because of cancel or errors", documentSnapshot.SynchUTCTSRemote));
               // SynchronizationManager - Not marking document synchronization TC UTCTS because reconciliation was canceled or SSErrors
               string statsCategory = StatisticsTrackingEventCategory.LibraryDocumentCollectionUploadAndSync.ToString();
               string statsAction = StatisticsTrackingEventAction.AccountUploadAndSyncCompleted.ToString();
               string statsLabel = StatisticsTrackingEventLabel.UploadAndSyncFailedOrCanceled.ToString();
            }

            // Cleared on the success path before the event fires, so a handler may start a new
            // reconciliation.
            this.IsReconciliating = false;
            // Reported as local time, taken from the document snapshot rather than from
            // LastSynchronization.
            DateTime lastSync = documentSnapshot.SynchUTCTSRemote.DateTime.ToLocalTime();

            if (ReconciliationCompleted != null)
            {
               // The value passed to the event is the negation of the job result, so it is true
               // when the jobs failed or were cancelled; only that run gets the retry.
               bool failedOrCancelled = !submitJobsTask.Result;
               this.ReconciliationCompleted(failedOrCancelled, lastSync); 
               return failedOrCancelled;
            }
         }
         catch (Exception x)
         {
            // On exception the flag is cleared so a later call is not rejected forever.
            this.IsReconciliating = false;
            LogHelper.LogException(this.m_logger, "!!!!!! SynchronizationManager: Exception in Reconciliate !!!!!!", x);

            if (this.ReconciliationFailed != null)
            {
               // The failure event gets the raw exception, including the TaskCanceledException
               // from a cancelled snapshot fetch.
               this.ReconciliationFailed(x); return false;
            }
         }

         return false;
      }

      /// <summary>
      /// async void: exceptions from the submission cannot be observed by the caller.
      /// </summary>
      public async void SetAvailableOffLine(IPresenterItemMatch matchModified, bool available)
      {
         await SetAvailableOffLineAsync(matchModified, available);
      }

      #endregion ISynchronizationManager members

      #region Properties

      /// <summary>
      /// A mutex-proected access to the ShouldCancel member variable
      /// </summary>
      private bool ShouldCancel
      {
         get
         {
            // The lock keeps reads and writes of the cancel flag consistent between the caller's
            // thread and the submitting thread.
            lock (this.mutex)
            {
               return this.m_shouldCancel;
            }
         }
         set
         {
            lock (this.mutex)
            {
               this.m_shouldCancel = value;
            }
         }
      }
      #endregion Properties

      #region Private methods

      /// <summary>
      /// Downloads a snapshot of the VideoChannels structure of the remote account
      /// </summary>
      /// <returns>The Videochannels structure</returns>
      private Task<SynchSnapshot> GetCollectionSnapshotAsync()
      {
         LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Task GetCollectionSnapshotAsync");
         // A fresh client per call keeps the Completed handler below from firing for any other
         // request.
         WebServiceClient wsClient = WebServiceClient.Create();
         long channelId = TxManager.Instance.PersonalChannelId;
         // Type 1 selects collection items; the document call passes 0.
         int itemType = 1; // views
         string securityToken = this.m_remoteSessionContext.SessionManager.SecurityToken;
         TaskCompletionSource<SynchSnapshot> tcs = new TaskCompletionSource<SynchSnapshot>();
         wsClient.GetLibraryItemSynchInfoCompleted += (object sender, AsyncCompletedEventArgs<SynchSnapshot> e) =>
         {
            if (e.Error != null)
            {
               LogHelper.LogException(this.m_logger, "Exception in GetCollectionSnapshotAsync", e.Error);
               // TrySet is used so a repeated completion callback cannot throw on an already
               // completed task.
               tcs.TrySetException(e.Error);
            }
            else if (e.Cancelled)
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationManager: GetCollectionSnapshotAsync cancelled");
               tcs.TrySetCanceled();
            }
            else
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationManager: GetCollectionSnapshotAsync succeeded");
               tcs.TrySetResult(e.Result);
            }
         };
         wsClient.GetLibraryItemSynchInfoAsync(channelId, itemType, securityToken);
        
         return tcs.Task;
      }

      /// <summary>
      /// Downloads a snapshot of the Document Structure of the remote account
      /// </summary>
      /// <returns>The documents structure</returns>
      private Task<SynchSnapshot> GetDocumentSnapshotAsync()
      {
         LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Task GetDocumentSnapshotAsync");
         WebServiceClient wsClient = WebServiceClient.Create();
         long channelId = TxManager.Instance.PersonalChannelId;
         // Type 0 selects document items; the collection call passes 1.
         int itemType = 0; // documents
         string securityToken = this.m_remoteSessionContext.SessionManager.SecurityToken;
         TaskCompletionSource<SynchSnapshot> tcs = new TaskCompletionSource<SynchSnapshot>();
         wsClient.GetLibraryItemSynchInfoCompleted += (object sender, AsyncCompletedEventArgs<SynchSnapshot> e) =>
         {
            if (e.Error != null)
            {
               LogHelper.LogException(this.m_logger, "Exception in GetDocumentSnapshotAsync", e.Error);
               tcs.TrySetException(e.Error);
            }
            else if (e.Cancelled)
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationManager: GetDocumentSnapshotAsync cancelled");
               tcs.TrySetCanceled();
            }
            else
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationManager: GetDocumentSnapshotAsync succeeded");
               tcs.TrySetResult(e.Result);
            }
         };
         wsClient.GetLibraryItemSynchInfoAsync(channelId, itemType, securityToken);
         return tcs.Task;
      }

      /// <summary>
      /// Evaluates the local snapshot against the remote one and identifies the Document and Collection Items which
      /// need synchronization
      /// </summary>
      /// <param name="snapShot">The snapshot to evaluate locally</param>
      /// <returns>A list of ItempLocalSynchInfo</returns>
      private Task<List<ItemLocalSynchInfo>> EvalDiffAsync(SynchSnapshot snapShot)
      {
         LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Task EvalDiffAsync ");
         // Return in parallel thread ... already done on UI !
         return Task<List<ItemLocalSynchInfo>>.Factory.StartNew(() =>
         {
            long accountId = TxManager.Instance.AccountId;
            return this.m_localPresenterContext.LibrarySession.EvalLocalFullSynchStatus(accountId, snapShot);
         });
      }

      /// <summary>
      /// Given the discrepancy lists, submit the appropriate jobs to the job submitter
      /// </summary>
      /// <param name="collectionDiscrepancies">The list of discrepancies for collection items</param>
      /// <param name="documentDiscrepancies">The list of discrepancies for document items</param>
      /// <returns>True if success, false otherwise</returns>
      private Task<bool> SubmitReconciliationJobsAsync(List<ItemLocalSynchInfo> collectionDiscrepancies, List<ItemLocalSynchInfo> documentDiscrepancies, SynchSnapshot remoteSnapshot)
      {
         LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Task SubmitReconciliationJobsAsync");
         TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
         Guid currentSessionId = Guid.NewGuid();
         // The handler is added on every call and never removed, so handlers accumulate on the
         // scheduler; the session id filter keeps old ones from completing this task.
         m_synchronizationJobScheduler.SynchronizationSessionCompleted += (Guid completedSessionId, bool withErrors) =>
         {
            if (completedSessionId == currentSessionId)
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Reconciliation session completed");
               tcs.TrySetResult(!withErrors);
            }
         };
         // Not filtered by session, so any cancel completes this task with false; later results
         // are ignored by TrySetResult.
         this.m_synchronizationJobScheduler.SynchronizationCancelled += () =>
         {
            LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Synchronization cancelled and reset");
            tcs.TrySetResult(false);
         };
         // Jobs must be submitted between Start and End with the same session id; the ownership
         // job goes first, but the run order is decided by the prioritizer.
         this.m_synchronizationJobScheduler.StartReconciliationSubmission(currentSessionId);
         this.SubmitOwnershipReconciliationJob(remoteSnapshot);
         this.SubmitCollectionReconciliationJobs(collectionDiscrepancies);
         this.SubmitDocumentReconciliationJobs(documentDiscrepancies);
         // Checked only once, after all jobs are queued, so a cancel requested later in the run is
         // not seen here.
         if (this.ShouldCancel)
         {
            this.m_synchronizationJobScheduler.Cancel();
         }
         this.m_synchronizationJobScheduler.EndReconciliationSubmission(currentSessionId);
         return tcs.Task;
      }

      /// <summary>
      /// Submits the reonciliation jobs for the document discrepancies
      /// </summary>
      /// <param name="discrepancies">The reported discrepancies</param>
      private void SubmitDocumentReconciliationJobs(List<ItemLocalSynchInfo> discrepancies)
      {
         foreach (ItemLocalSynchInfo discrepancy in discrepancies)
         {
            // When specified, the VCRemoteId should be used for the remote reference since
            // multiple collections may lead to the same Document Item when using the remote DBId only
            long remoteCollectionId = discrepancy.CollectionLinks != null && discrepancy.CollectionLinks.Count > 0 ? discrepancy.CollectionLinks[0].RemoteCollectionId : -1;
            // A stored id of 0 is mapped to -1, which marks a missing reference.
            DCPReference localReference = new DCPReference(-1, -1, discrepancy.LocalDBId != 0 ? discrepancy.LocalDBId : -1);
            // A missing remote id becomes the default remote DBId of a match, not -1.
            DCPReference remoteReference = new DCPReference(-1, remoteCollectionId, discrepancy.RemoteDBId != 0 ? discrepancy.RemoteDBId : PIMatch.DefaultRemoteDBId);
            this.m_synchronizationJobScheduler.SubmitDocumentReconciliationJob(this.SyncStatusToReconciliationType(discrepancy.SynchStatus), localReference, remoteReference);
         }
      }

      /// <summary>
      /// Submits the reconciliation jobs for the collection discrepancies
      /// </summary>
      /// <param name="discrepancies">The reported discrepancies</param>
      private void SubmitCollectionReconciliationJobs(List<ItemLocalSynchInfo> discrepancies)
      {
         foreach (ItemLocalSynchInfo discrepancy in discrepancies)
         {
            DCPReference localReference = new DCPReference(-1, discrepancy.LocalDBId != 0 ? discrepancy.LocalDBId : -1);
            // Collections use their own default remote DBId when the remote id is 0.
            DCPReference remoteReference = new DCPReference(-1, discrepancy.RemoteDBId != 0 ? discrepancy.RemoteDBId : PICollection.DefaultRemoteDBId);
            this.m_synchronizationJobScheduler.SubmitCollectionReconciliationJob(this.SyncStatusToReconciliationType(discrepancy.SynchStatus), localReference, remoteReference);
         }
      }

      /// <summary>
      /// Submits the ownership reconciliation job
      /// </summary>
      /// <param name="remoteSnapshot">The remote snapshot</param>
      private void SubmitOwnershipReconciliationJob(SynchSnapshot remoteSnapshot)
      {
         this.m_synchronizationJobScheduler.SubmitOwnershipReconciliationJob(remoteSnapshot);
      }

      /// <summary>
      /// Translates a synchronization status into a reconciliation type
      /// </summary>
      /// <param name="syncStatus">The synchSatus to translate</param>
      /// <returns>The reconciliation type</returns>
      private ReconciliationType SyncStatusToReconciliationType(ItemLocalSynchInfo.SynchStatusEnum syncStatus)
      {
         switch (syncStatus)
         {
            case SynchStatusEnum.LocalCreatedNotSynched:
               return ReconciliationType.LocalToCreate;
            case ItemLocalSynchInfo.SynchStatusEnum.LocalDeleted:
               return ReconciliationType.LocalToDelete;
            case ItemLocalSynchInfo.SynchStatusEnum.LocalMustBeUpdated:
               return ReconciliationType.LocalToUpdate;
            case ItemLocalSynchInfo.SynchStatusEnum.RemoteCreatedNotSynched:
               return ReconciliationType.RemoteToCreate;
            case ItemLocalSynchInfo.SynchStatusEnum.RemoteDeleted:
               return ReconciliationType.RemoteToDelete;
            case ItemLocalSynchInfo.SynchStatusEnum.RemoteEdited:
               return ReconciliationType.RemoteToUpdate;
            // A conflict is resolved in favour of the local copy, so remote edits to that item are
            // overwritten.
            case ItemLocalSynchInfo.SynchStatusEnum.LocalAndRemoteBothEdited:
               LogHelper.LogWarning(this.m_logger, "SynchronizationManager: LocalAndRemoteBothEdited transformed in LocalMustBeUpdated");
               // not sure why disk status is not clear - decide local version is the candidate
               return ReconciliationType.LocalToUpdate;
            default:
               // Any status without a mapping stops the whole submission; the exception reaches
               // the catch in the reconciliation.
               throw new ArgumentOutOfRangeException(string.Format("Unsupported SynchStatusEnum value: {0}", syncStatus));
         }
      }

      private Task<bool> SetAvailableOffLineAsync(IPresenterItemMatch matchModified, bool available)
      {
         TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
         Guid setAvailableOffLineSessionId = Guid.NewGuid();
         // This handler is also never removed, so it stays on the scheduler after its session
         // completes.
         m_synchronizationJobScheduler.SynchronizationSessionCompleted += (Guid completedSessionId, bool withErrors) =>
         {
            if (completedSessionId == setAvailableOffLineSessionId)
            {
               LogHelper.LogInfo(this.m_logger, "SynchronizationManager: Synchronization scheduler SetAvailableOffLine completed");
               tcs.TrySetResult(!withErrors);
            }
         };

         SynchronizationJobType type = available ? SynchronizationJobType.LocalMediaToDownload : SynchronizationJobType.LocalMediaToDelete;
         // The action has its own session id and an empty remote reference of all -1.
         this.m_synchronizationJobScheduler.SubmitLocalActionJob(type, setAvailableOffLineSessionId, matchModified.ContentReference, new Renmevik.Library.Base.DCPReference(-1, -1, -1));

         string statsCategory = StatisticsTrackingEventCategory.LibraryDocument.ToString();
         string statsAction = available ? StatisticsTrackingEventAction.MakeDocumentAvailableOffline.ToString() : StatisticsTrackingEventAction.RemoveOfflineDocumentFlag.ToString();
         // Example: 5,000,000 bytes / 1024 = 4882.8, floored to 4882 KB.
         int size = (int) Math.Floor((matchModified.OverallMediaSizeInBytes / 1024f)); // kBytes to make it int
         return tcs.Task;
      }
      #endregion Private methods
   }
}
