namespace Renmevik.Library.Synchronization
{
   /// <summary>
   /// Who asked for a synchronization job: the user on the device, or a reconciliation pass.
   /// </summary>
   public enum SynchronizationJobInitiator
   {
      LocalAction,
      Reconciliation
   }
}
