namespace Renmevik.Library.Synchronization
{
   using Renmevik.Common;
   using Renmevik.Model.Presenter;

   /// <summary>
   /// Attached to a presenter item while a synchronization job works on it, so views can tell.
   /// </summary>
   public class SynchronizationJobStatus : BindableObject, IPresenterItemJobStatus
   {
      private ISynchronizationJob m_job;

      public ISynchronizationJob Job
      {
         get { return this.m_job; }
         set
         {
            this.m_job = value;
            this.RaisePropertyChanged("Job");
         }
      }
   }
}
