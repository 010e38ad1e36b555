namespace Renmevik.Library.Synchronization
{
   using System.ComponentModel;

   using Renmevik.Model.Presenter;
   using Renmevik.Model.Session;

   /// <summary>
   /// Decides when the local library is synchronized with the account's channel: on demand, or
   /// soon after a local change when automatic detection is on, and only while it may (enabled,
   /// signed in with a valid subscription, on a network, not synchronizing already).
   /// </summary>
   public interface ISynchronizationScheduler : INotifyPropertyChanged
   {
      bool Enabled { get; set; }
      bool AutoCloudChangeDetection { get; set; }
      bool AllowOnCellularData { get; set; }
      bool IsSynchronizing { get; }
      bool IsOutdated { get; }
      bool CanSynchronize { get; }
      ImyRenmevikSubscription myRenmevikSubscription { get; }
      ISynchronizationManager SynchronizationManager { get; }
      ISynchronizationJobScheduler SynchronizationJobScheduler { get; }

      void Synchronize();
      void ScheduleSynchronization();
      void DocumentCreated(IPresenterItemMatch match);
      void DocumentModified(IPresenterItemMatch match);
      void DocumentMoved(IPresenterItemMatch match);
      void DocumentDeleted(IPresenterItemMatch match);
      void CollectionModified(IPresenterItemCollection collection);
      void CollectionDeleted(IPresenterItemCollection collection);
   }
}
