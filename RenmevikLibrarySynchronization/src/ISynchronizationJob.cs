namespace Renmevik.Library.Synchronization
{
   using Renmevik.Library.Base;
   using Renmevik.Library.Publishing;

   /// <summary>
   /// A publishing job that brings one collection or document in step between the device and the
   /// back-end.
   /// </summary>
   public interface ISynchronizationJob : IPublishingJob
   {
      SynchronizationJobType JobType { get; }
      long LocalId { get; }
      long RemoteId { get; }
      DCPReference LocalReference { get; }
      DCPReference RemoteReference { get; }
   }
}
