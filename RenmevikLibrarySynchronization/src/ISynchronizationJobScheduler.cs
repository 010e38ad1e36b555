namespace Renmevik.Library.Synchronization
{
   using System;
   using System.ComponentModel;

   using Renmevik.Library.Base;
   using Renmevik.LibraryCore.WebServices;

   /// <summary>
   /// Queues synchronization jobs by session and runs them in the order the prioritizer gives.
   /// A reconciliation's jobs are submitted between StartReconciliationSubmission and
   /// EndReconciliationSubmission with the session's id; SynchronizationSessionCompleted tells when
   /// all of them ended.
   /// </summary>
   public interface ISynchronizationJobScheduler : INotifyPropertyChanged
   {
      event SynchronizationSessionCompletedHandler SynchronizationSessionCompleted;
      event SynchronizationCancelledHandler SynchronizationCancelled;

      double Progress { get; }

      void StartReconciliationSubmission(Guid sessionId);
      void EndReconciliationSubmission(Guid sessionId);
      void SubmitOwnershipReconciliationJob(SynchSnapshot remoteSnapshot);
      void SubmitCollectionReconciliationJob(ReconciliationType reconciliationType, DCPReference localReference, DCPReference remoteReference);
      void SubmitDocumentReconciliationJob(ReconciliationType reconciliationType, DCPReference localReference, DCPReference remoteReference);
      void SubmitLocalActionJob(SynchronizationJobType jobType, Guid sessionId, DCPReference localReference, DCPReference remoteReference);
      void Cancel();
   }
}
