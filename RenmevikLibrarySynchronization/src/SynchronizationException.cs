/*
 * Carries a synchronization failure's reason as Code, with a message built from it, for example
 * "Synchronization failed: LocalDocumentIsLocked".
 */
namespace Renmevik.Library.Synchronization
{
   using System;

   /// <summary>
   /// A synchronization job's failure with its reason as Code.
   /// </summary>
   public class SynchronizationException : Exception
   {
      /// <summary>
      /// A failure built from a code alone has no InnerException.
      /// </summary>
      public SynchronizationException(SynchronizationExceptionCode code)
         : this(code, null)
      {
      }

      public SynchronizationException(SynchronizationExceptionCode code, Exception innerException)
         : base(string.Format("Synchronization failed: {0}", code), innerException)
      {
         this.Code = code;
      }

      public SynchronizationExceptionCode Code { get; private set; }
   }
}
