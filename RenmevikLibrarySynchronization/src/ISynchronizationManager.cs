namespace Renmevik.Library.Synchronization
{
   using System;
   using System.ComponentModel;

   using Renmevik.Model.Presenter;

   /// <summary>
   /// Keeps the local library's collections and documents in step with the account's channel on
   /// the back-end: a reconciliation compares both and has the differences brought in step by
   /// synchronization jobs; a document can also be made available off line (its media
   /// downloaded) or not.
   /// </summary>
   public interface ISynchronizationManager : INotifyPropertyChanged
   {
      event ReconciliationCompletedHandler ReconciliationCompleted;
      event ReconciliationFailedHandler ReconciliationFailed;

      bool IsReconciliating { get; }
      DateTime LastSynchronization { get; }

      void Reconciliate();
      void CancelReconciliation();
      void SetAvailableOffLine(IPresenterItemMatch matchModified, bool available);
   }
}
