namespace Renmevik.Library.Synchronization
{
   using System;

   /// <summary>
   /// Raised when a reconciliation ran to its end, with whether it failed or was cancelled and the
   /// time of the synchronized snapshot.
   /// </summary>
   public delegate void ReconciliationCompletedHandler(bool failedOrCancelled, DateTime lastSynchronization);

   /// <summary>
   /// Raised when a reconciliation stopped on an exception.
   /// </summary>
   public delegate void ReconciliationFailedHandler(Exception exception);

   /// <summary>
   /// Raised when every job of a synchronization session has ended.
   /// </summary>
   public delegate void SynchronizationSessionCompletedHandler(Guid sessionId, bool withErrors);

   /// <summary>
   /// Raised when the scheduler has cancelled its jobs and reset.
   /// </summary>
   public delegate void SynchronizationCancelledHandler();
}
